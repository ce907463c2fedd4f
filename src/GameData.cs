/*
 * Flat, serializable snapshot of game progress that DataManager turns into JSON and back;
 * JsonUtility works on its public fields, so each field name is a key in the save file.
 */
using System;
using HammerTime;

[Serializable]
public class GameData
{
	public long Score;	
	public Helpers.HammerTypes Hammer;	
	public Helpers.NailTypes Nail;	
	public Helpers.WoodTypes Wood;	
	public float MaxAutoClickCooldown;
	public long AutoClickUpgradeCost;
	/// <summary>
	/// Holds whatever Game.GetInitalCost returns, and goes back to the game through SetInitialCost
	/// on load.
	/// </summary>
	public bool InitialCost;

	public long CurrentHammerTier;
	public long CurrentWoodTier;
	public long CurrentNailTier;
	
	public long Hits;
	public long Nails;

	public GameData(
		long score,
		Helpers.HammerTypes hammer,
		Helpers.NailTypes nail,
		Helpers.WoodTypes wood,
		float maxAutoClickCooldown,
		long autoClickUpgradeCost,
		bool initialCost,
		long currentHammerTier,
		long currentWoodTier,
		long currentNailTier,
		long nails,
		long hits)
	{
		Score = score;
		Hammer = hammer;
		Nail = nail;
		Wood = wood;
		Nails = nails;
		Hits = hits;

		MaxAutoClickCooldown = maxAutoClickCooldown;
		AutoClickUpgradeCost = autoClickUpgradeCost;
		InitialCost = initialCost;

		CurrentHammerTier = currentHammerTier;
		CurrentNailTier = currentNailTier;
		CurrentWoodTier = currentWoodTier;
	}
}
