/*
 * One nail being driven: the constructor sets its remaining hit units and its reward from the
 * Game's current wood, nail and tiers. Each Hit rolls a break chance, subtracts the amount, and
 * raises the matching event for listeners.
 */
using System;
using UnityEngine;
using HammerTime;

public class Nail
{
	public long HitCounter;
	public long FinishedPrize;
	
	Game m_game;
	
	/// <summary>
	/// The empty delegate lets the events be raised without a null check when nobody has
	/// subscribed.
	/// </summary>
	public event EventHandler<long> OnNailFinished = delegate{};
	public event EventHandler<long> OnNailFinishedFailed = delegate{};
	
	public Nail(Game gameState)
	{
		m_game = gameState;
		Helpers.NailData nailData = Helpers.GetNailData(gameState.CurrentNailType);
		Helpers.WoodData woodData = Helpers.GetWoodData(gameState.CurrentWoodType);
		HitCounter = gameState.GetTierIncreasedValue(woodData.Hardness, gameState.WoodTier);
		FinishedPrize = gameState.GetTierIncreasedValue(nailData.Prize, gameState.NailTier) + gameState.GetTierIncreasedValue(woodData.BonusPrize, gameState.WoodTier);
	}

	public void Hit(long amount)
	{
		long hammerModifier = 1;
		// Strength is enum index times (tier+1); the hammer adds risk only when it outranks the
		// nail, by the gap between them.
		if((int)m_game.CurrentHammerType*(m_game.HammerTier+1) > (int)m_game.CurrentNailType*(m_game.NailTier+1))
		{
			hammerModifier = Math.Abs((int)m_game.CurrentHammerType*(m_game.HammerTier+1)-(int)m_game.CurrentNailType*(m_game.NailTier+1)); 
		}
		long nailModifier = 1;
		if((int)m_game.CurrentWoodType*(m_game.WoodTier+1) > (int)m_game.CurrentNailType*(m_game.NailTier+1))
		{
			nailModifier = Math.Abs((int) m_game.CurrentWoodType*(m_game.WoodTier+1)-(int)m_game.CurrentNailType*(m_game.NailTier+1)); 
		}
		
		float tierMultiplier = m_game.NailTier * 0.8f + 1f;
		
		long breakingModifier = Helpers.GetNailData(m_game.CurrentNailType).BreakModifier * hammerModifier * nailModifier;
		breakingModifier = (long)(breakingModifier / tierMultiplier);
		if(breakingModifier > 100)
		{
			breakingModifier = 90;
		}
		if(breakingModifier < 1)
		{
			breakingModifier = 1;
		}
		
		// Example: HT_Smithy (2) against NT_Steel (0) in oak, all at tier 0, gives 10*2*1/1 = 20,
		// so a roll in [18, 100] lands below 20 about 2% of the time.
		if(UnityEngine.Random.Range(breakingModifier * 0.9f , 100f) < breakingModifier)
		{
			OnNailFinishedFailed(this, 0);
			Debug.Log("Nail Broke, try again lol");
		}

		// A break doesn't end the hit; the counter still drops, so one call can raise both events.
		HitCounter -= amount;
		if(HitCounter <= 0)
		{
			OnNailFinished(this, FinishedPrize);
		}
	}
}
