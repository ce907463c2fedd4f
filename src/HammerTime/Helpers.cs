/*
 * Static lookup tables for wood, hammers and nails. Each item has an enum, a data struct and a
 * switch that builds a fresh struct holding its stats, resource paths and display name. Nail calls
 * these lookups each time it needs stats, so nothing is cached. Also holds a list of praise words
 * and a decimal-to-Roman-numeral converter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HammerTime
{
public static class Helpers
{
	/// <summary>
	/// Member values matter elsewhere: Nail multiplies each cast enum by (tier+1) to compare
	/// hammer, wood and nail strength, and JsonUtility stores enums as integers in the save file.
	/// Reordering or inserting members therefore changes both balance and what old saves load as.
	/// </summary>
	public enum WoodTypes : int
	{
		WT_OakLog,
		WT_MarbleBirch,
		WT_GoldWoodLog,
		WT_BlueIronWoodLog,
		WT_GreenMossLog,
		
		/// <summary>
		/// Number of real wood kinds (five), not a wood itself; passing it to GetWoodData lands in
		/// the default case.
		/// </summary>
		WT_Count
	}
	
	public struct WoodData
	{
		public string Name;
		public string ImagePath;
		/// <summary>
		/// Nail's constructor turns Hardness, through Game.GetTierIncreasedValue, into the nail's
		/// starting HitCounter.
		/// </summary>
		public long Hardness;
		public long UpgradeCost;
		/// <summary>
		/// Added, tier-scaled, on top of the nail's Prize when Nail builds FinishedPrize; oak adds
		/// nothing.
		/// </summary>
		public long BonusPrize;
		public string PreviewImagePath;
		public string DisplayName;
	}
	
	public static WoodData GetWoodData(WoodTypes woodType)
	{
		switch (woodType)
		{
			case WoodTypes.WT_OakLog:
			return new WoodData() {
				Hardness = 10,
				ImagePath = "Sprites/DefaultLog_01",
				UpgradeCost = 150,
				BonusPrize = 0,
				PreviewImagePath = "Sprites/DefaultLog_prev01",
				DisplayName = "Oak wood",
			};
			case WoodTypes.WT_MarbleBirch:
			return new WoodData() {
				Hardness = 60,
				ImagePath = "Sprites/MarbleBirch_01",
				UpgradeCost = 300,
				BonusPrize = 45,
				PreviewImagePath = "Sprites/MarbleBirch_prev01",
				DisplayName = "Marble Birch wood",
			};
			case WoodTypes.WT_GoldWoodLog:
			return new WoodData() {
				Hardness = 180,
				ImagePath = "Sprites/GoldWoodLog_01",
				UpgradeCost = 600,
				BonusPrize = 90,
				PreviewImagePath = "Sprites/GoldWoodLog_prev01",
				DisplayName = "GoldWood wood",
			};
			case WoodTypes.WT_BlueIronWoodLog:
			return new WoodData() {
				Hardness = 360,
				ImagePath = "Sprites/BlueIronWoodLog_01",
				UpgradeCost = 2200,
				BonusPrize = 200,
				PreviewImagePath = "Sprites/BlueIronWoodLog_prev01",
				DisplayName = "Blue IronWood wood",
			};
			case WoodTypes.WT_GreenMossLog:
			return new WoodData() {
				Hardness = 720,
				ImagePath = "Sprites/GreenMossLog_01",
				UpgradeCost = 4000,
				BonusPrize = 450,
				PreviewImagePath = "Sprites/GreenMossLog_prev01",
				DisplayName = "Green Moss wood",
			};
			// Any value outside the five woods, WT_Count included, logs and returns Hardness 1
			// with every other field at its default: null paths and zero costs and prizes.
			default:
				Debug.Log("wrong wood");
				return new WoodData() {
					Hardness = 1,
				};
			}
		}
		
		public enum HammerTypes : int
		{
			HT_Steel,		
			HT_Iron,
			HT_Smithy,
			HT_BallPeen,
			HT_Judge,
			HT_Toy,
			HT_Mjolnir,

			HT_Count
		}
		
		public struct HammerData
		{
			public string Name;
			public string ImagePath;
			public long CountPerHit;
			public long UpgradeCost;
			public string PreviewImagePath;
			public string DisplayName;
			public string HitSoundPath;
		}
		
		public static HammerData GetHammerData(HammerTypes hammerType)
		{
			switch (hammerType)
			{
				case HammerTypes.HT_Steel:
				return new HammerData() {
					CountPerHit = 1,
					ImagePath = "Sprites/DefaultHammer_01",
					UpgradeCost = 25,
					PreviewImagePath = "Sprites/DefaultHammer_prev01",
					DisplayName = "Ye olde Hammer",
					HitSoundPath = "Sounds/DefaultHammerSound_01",
				};
				case HammerTypes.HT_Iron:
				return new HammerData() {
					CountPerHit = 2,
					ImagePath = "Sprites/MetalHammer_01",
					UpgradeCost = 50,
					PreviewImagePath = "Sprites/MetalHammer_prev01",
					DisplayName = "Metal Hammer",
					HitSoundPath = "Sounds/DefaultHammerSound_01",
				};
				case HammerTypes.HT_Smithy:
				return new HammerData() {
					CountPerHit = 3,
					ImagePath = "Sprites/SmithyHammer_01",
					UpgradeCost = 250,
					PreviewImagePath = "Sprites/SmithyHammer_prev01",
					DisplayName = "Smithy Hammer",
					HitSoundPath = "Sounds/SmithyHammerSound_01",
				};
				case HammerTypes.HT_BallPeen:
				return new HammerData() {
					CountPerHit = 4,
					ImagePath = "Sprites/BallPeenHammer_01",
					UpgradeCost = 400,
					PreviewImagePath = "Sprites/BallPeenHammer_prev01",
					DisplayName = "Ballpeen Hammer",
					HitSoundPath = "Sounds/SmithyHammerSound_01",
				};
				case HammerTypes.HT_Judge:
				return new HammerData() {
					CountPerHit = 5,
					ImagePath = "Sprites/JudgesHammer_01",
					UpgradeCost = 600,
					PreviewImagePath = "Sprites/JudgesHammer_prev01",
					DisplayName = "The Judge",
					HitSoundPath = "Sounds/DefaultHammerSound_01",
				};
				case HammerTypes.HT_Toy:
				return new HammerData() {
					CountPerHit = 8,
					ImagePath = "Sprites/ToyHammer_01",
					UpgradeCost = 900,
					PreviewImagePath = "Sprites/ToyHammer_prev01",
					DisplayName = "Toy Hammer Floopy",
					HitSoundPath = "Sounds/ToyHammerSound_01",
				};
				case HammerTypes.HT_Mjolnir:
				return new HammerData() {
					CountPerHit = 13,
					ImagePath = "Sprites/Mjolnir_01",
					UpgradeCost = 1300,
					PreviewImagePath = "Sprites/Mjolnir_prev01",
					DisplayName = "Mjölnir",
					HitSoundPath = "Sounds/DefaultHammerSound_01",
				};
				// Unknown hammers, HT_Count included, get CountPerHit 1 and null sprite and sound
				// paths.
				default:
				return new HammerData() {
					CountPerHit = 1,
				};
			}
		}
		
		public enum NailTypes : int
		{
			NT_Steel,
			NT_DarkSteel,
			NT_RedSteel,
			NT_YellowBrassTwirly,
			NT_CrossNail,
			NT_Platinum,
			NT_Unobtanium,

			NT_Count
		}
		
		public struct NailData
		{
			public string Name;
			public string ImagePath;
			public long HitCount;
			/// <summary>
			/// Base of the break chance in Nail.Hit; it falls from 10 for NT_Steel to 6 for the
			/// last two nails, so better nails break less often.
			/// </summary>
			public long BreakModifier;
			/// <summary>
			/// Nail's constructor tier-scales this and adds the wood's BonusPrize to form
			/// FinishedPrize.
			/// </summary>
			public long Prize;
			public long UpgradeCost;
			public string PreviewImagePath;
			public string DisplayName;
		}
		
		public static NailData GetNailData(NailTypes nailType)
		{
			switch (nailType)
			{
				case NailTypes.NT_Steel:
				return new NailData() {
					BreakModifier = 10,
					Prize = 10,
					ImagePath = "Sprites/DefaultNail_LowRes01",
					UpgradeCost = 35,
					PreviewImagePath = "Sprites/DefaultNail_01",
					DisplayName = "Iron Nail",
				};
				case NailTypes.NT_DarkSteel:
				return new NailData() {
					BreakModifier = 9,
					Prize = 16,
					ImagePath = "Sprites/DarkSteelNail_LowRes01",
					UpgradeCost = 75,
					PreviewImagePath = "Sprites/DarkSteelNail_01",
					DisplayName = "Dark Steel Nail",
				};
				case NailTypes.NT_RedSteel:
				return new NailData() {
					BreakModifier = 8,
					Prize = 26,
					ImagePath = "Sprites/RedSteelNail_LowRes01",
					UpgradeCost = 250,
					PreviewImagePath = "Sprites/RedSteelNail_01",
					DisplayName = "Red Steel Nail",
				};
				case NailTypes.NT_YellowBrassTwirly:
				return new NailData() {
					BreakModifier = 7,
					Prize = 40,
					ImagePath = "Sprites/YellowBrassTwirlyNail_LowRes01",
					UpgradeCost = 650,
					PreviewImagePath =  "Sprites/YellowBrassTwirlyNail_01",
					DisplayName = "Yellow Brass Twirly Nail",
				};
				case NailTypes.NT_CrossNail:
				return new NailData() {
					BreakModifier = 7,
					Prize = 56,
					ImagePath = "Sprites/CrossNail_LowRes01",
					UpgradeCost = 1350,
					PreviewImagePath = "Sprites/CrossNail_01",
					DisplayName = "Nails from the Cross",
				};
				case NailTypes.NT_Platinum:
				return new NailData() {
					BreakModifier = 6,
					Prize = 75,
					ImagePath = "Sprites/TitaniumNail_LowRes01",
					UpgradeCost = 2800,
					PreviewImagePath = "Sprites/TitaniumNail_01",
					DisplayName = "Titanium Nail",
				};
				case NailTypes.NT_Unobtanium:
				return new NailData() {
					BreakModifier = 6,
					Prize = 100,
					ImagePath = "Sprites/UnobtaniumNail_LowRes01",
					UpgradeCost = 5900,
					PreviewImagePath = "Sprites/UnobtaniumNail_01",
					DisplayName = "Unobtanium Nail",
				};
				// Unknown nails, NT_Count included, keep the steel nail's BreakModifier of 10 but
				// have Prize 0 and no image paths.
				default:
				return new NailData() {
					BreakModifier = 10,
				};
			}
		}
		
		public static List<string> FluffTextList = new List<string> 
		{ 
			"Awesome",
			"Great",
			"Nailed It",
			"Good",
			"Adequate",
			"OK",
			"Super",
			"Epic",
		};
		
		/// <summary>
		/// Builds the numeral digit by digit: each array maps one decimal digit to its Roman form,
		/// and Value/1000%10, /100%10, /10%10 and %10 pick the thousands, hundreds, tens and ones.
		/// For 1994 that gives th[1] "M" + hu[9] "CM" + tu[9] "XC" + on[4] "IV" = "MCMXCIV", and 0
		/// gives an empty string. Input must lie between 0 and 3999, because th has four entries
		/// and a negative Value produces negative indexes.
		/// </summary>
		public static string ConvertLongToRoman(long Value)
		{
			string[] th = {"", "M", "MM", "MMM"};
			string[] hu = {"", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM"};
			string[] tu = {"", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC"};
			string[] on = {"", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"};
			
			return th[Value/1000%10] + hu[Value/100%10] + tu[Value/10%10] + on[Value%10];
		}
}
}
