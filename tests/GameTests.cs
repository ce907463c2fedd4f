// The game's jobs, played through stubs/Player's scenes and typed commands as a player plays them.
using System;
using System.IO;
using System.Linq;
using HammerTime;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HammerTime.Tests
{
	public class GameTests : IDisposable
	{
		/// <summary>
		/// A new folder for each test, so a save made by one test can never be loaded by another;
		/// Dispose deletes it.
		/// </summary>
		readonly string m_dataFolder = Path.Combine(Path.GetTempPath(), "hammertime-tests-" + Guid.NewGuid());

		public GameTests()
		{
			// This is set before Boot, so any F5 or F9 in the test writes or reads only this
			// test's folder.
			Application.persistentDataPath = m_dataFolder;
			// A seed under which the nails of these tests do not break.
			UnityEngine.Random.InitState(7);
			// Boot registers the scenes again and runs one frame, so each test starts on a freshly
			// built Menu.
			Scenes.Boot();
		}

		public void Dispose()
		{
			if (Directory.Exists(m_dataFolder))
			{
				Directory.Delete(m_dataFolder, true);
			}
		}

		/// <summary>
		/// Looked up on every use because a scene load replaces all objects. This only works while
		/// Hammertime is loaded; on Menu, Find gives null and this throws.
		/// </summary>
		static Game Game => GameObject.Find("WindowCanvas").GetComponent<Game>();

		static string Screen => Program.Screen();

		/// <summary>
		/// Runs typed commands and returns what they printed to the console.
		/// </summary>
		static string Run(params string[] commands)
		{
			TextWriter l_console = Console.Out;
			StringWriter l_log = new StringWriter();
			// Sounds, logs and errors all go to the console, so capturing it lets a test check
			// them.
			Console.SetOut(l_log);
			try
			{
				foreach (string l_command in commands)
				{
					// A command that Program.Run rejects fails the test, with the command as the
					// message.
					Assert.True(Program.Run(l_command), l_command);
				}
			}
			finally
			{
				// Restored in finally, so a failing command does not leave later output captured.
				Console.SetOut(l_console);
			}
			return l_log.ToString();
		}

		[Fact]
		public void TierNumeralsAreRoman()
		{
			// 1994 is M + CM + XC + IV; zero has no numeral and gives an empty string.
			Assert.Equal("MCMXCIV", Helpers.ConvertLongToRoman(1994));
			Assert.Equal("", Helpers.ConvertLongToRoman(0));
		}

		[Fact]
		public void TitleScreenPlaysTheSongSwingsTheHammerAndAnyKeyStarts()
		{
			// One second is 50 frames of 0.02 s on the Menu scene.
			Assert.Contains("sound Sounds/HammerSong_01 pitch 1.00 loop", Run("wait 1"));
			float l_angle = GameObject.Find("Canvas/Hammer").transform.eulerAngles.z;
			Run("wait 0.5");
			float l_later = GameObject.Find("Canvas/Hammer").transform.eulerAngles.z;
			Assert.InRange(l_angle, 14f, 35f);
			Assert.InRange(l_later, 14f, 35f);
			// Both angles lie in the same range but differ, so the hammer moves rather than
			// holding still.
			Assert.NotEqual(l_angle, l_later);

			// The key frame asks for Hammertime, and the scene is swapped at the end of that
			// frame.
			Run("key Space");
			Assert.Equal("Hammertime", PlayerLoop.sceneName);
		}

		[Fact]
		public void EscapeGoesBackToTheTitleAndAKeyStartsAFreshGame()
		{
			Run("key Space", "click 10", "key Escape");
			Assert.Equal("Menu", PlayerLoop.sceneName);

			Run("key Return");
			Assert.Equal("Hammertime", PlayerLoop.sceneName);
			// A new Game object starts from zero, so nothing carries over from the game before
			// Escape.
			Assert.Equal(0, Game.Score);
			Assert.Contains("\"Hits: 0\"", Screen);
		}

		[Fact]
		public void TenClicksFinishTheFirstNailAndTheNextClickSetsANewOne()
		{
			// Each click runs two frames, so this is 20 frames.
			Run("key Space", "click 10");
			Assert.Equal(6, Game.Score);
			Assert.Equal(1, Game.Nails);
			foreach (string l_shown in new[] { "\"$ 6\"", "\"Hits: 10\"", "\"Nails: 1\"", "\"Streak x11\"" })
			{
				Assert.Contains(l_shown, Screen);
			}
			Assert.Contains(Helpers.FluffTextList, word => Screen.Contains("FluffText \"" + word + "\""));

			// The eleventh click sets a new nail and the shown streak stays at 11; the twelfth
			// shows 12, and both clicks count as hits.
			Run("click");
			Assert.Contains("\"Streak x11\"", Screen);
			Run("click");
			Assert.Contains("\"Streak x12\"", Screen);
			Assert.Equal(12, Game.Hits);
		}

		[Fact]
		public void ABrokenNailResetsTheStreakAndTheNextClickReplacesIt()
		{
			Run("key Space");
			// Capped at 5000 clicks so the test fails rather than hangs if no nail breaks.
			for (int i = 0; i < 5000 && !Screen.Contains("FluffText \"Bad!\""); i++)
			{
				Run("click");
			}
			Assert.Contains("FluffText \"Bad!\"", Screen);
			Assert.DoesNotContain("ComboText", Screen);
			Assert.Contains("image NailCanvas/NailImage Sprites/DefaultNail_LowRes01 z=45.0", Screen);

			// The next click sets a new upright nail without counting the broken one.
			long l_nails = Game.Nails;
			Run("click");
			Assert.Contains("image NailCanvas/NailImage Sprites/DefaultNail_LowRes01 z=0.0", Screen);
			Assert.DoesNotContain("ComboText", Screen);
			Assert.Equal(l_nails, Game.Nails);
			Run("click");
			Assert.Contains("\"Streak x2\"", Screen);
		}

		[Fact]
		public void PayoutIsDividedWhenTheNailOutranksTheWoodAndGrowsWithTheStreak()
		{
			Run("key Space");
			// 325 pays for both purchases exactly: 75 for DarkSteel, as in the shop test, then 250
			// for RedSteel.
			Game.Score = 325;
			Run("buy nail", "buy nail");
			Assert.Equal(Helpers.NailTypes.NT_RedSteel, Game.CurrentNailType);
			Assert.Equal(0, Game.Score);

			// Prize 26, rank gap 2: 26 / (2 * 1.5) gives 8.
			Run("click 10");
			Assert.Equal(8, Game.Score);
			// The second nail ends on a streak of 19, which adds 1.
			Run("click 11");
			// 8 from the first nail plus 8 + 1 from the second.
			Assert.Equal(17, Game.Score);
		}

		[Fact]
		public void ShopSellsTheNextHammerNailAndWoodAtTheShownPrice()
		{
			Run("key Space", "click 5");
			Game.Score = 75;
			Run("buy nail");
			Assert.Equal(Helpers.NailTypes.NT_DarkSteel, Game.CurrentNailType);
			Assert.Equal(0, Game.Score);
			// The bought nail is set at once: five more clicks do not finish it.
			Run("click 5");
			Assert.Equal(0, Game.Nails);
			Run("click 5");
			Assert.Equal(1, Game.Nails);

			Game.Score = 49;
			// A short wait lets the shop redraw its price; the price colour differs between a
			// price the score cannot pay and one it can.
			Run("wait 0.1");
			Assert.Contains("Text \"$ 50\" #FF5454", Screen);
			Run("buy hammer");
			Assert.Equal(Helpers.HammerTypes.HT_Steel, Game.CurrentHammerType);
			Assert.Equal(49, Game.Score);
			Game.Score = 50;
			Run("buy hammer");
			Assert.Equal(Helpers.HammerTypes.HT_Iron, Game.CurrentHammerType);
			Assert.Equal(0, Game.Score);

			Game.Score = 300;
			Run("buy wood");
			Assert.Equal(Helpers.WoodTypes.WT_MarbleBirch, Game.CurrentWoodType);
			Assert.Equal(0, Game.Score);
			// 15 hits is three rounds of five clicks; buying does not reset them.
			Assert.Equal(15, Game.Hits);

			Game.CurrentHammerType = Helpers.HammerTypes.HT_Mjolnir;
			Game.Score = 6625;
			Run("wait 0.1");
			// With Mjolnir the next hammer wraps back to Steel in the next tier, shown as (I) in
			// the title.
			Assert.Contains("TitleText \"Ye olde Hammer(I)\"", Screen);
			Assert.Contains("Text \"$ 6,625\" #54FF54", Screen);
			Run("buy hammer");
			Assert.Equal(Helpers.HammerTypes.HT_Steel, Game.CurrentHammerType);
			Assert.Equal(1, Game.HammerTier);
			Assert.Equal(0, Game.Score);
		}

		[Fact]
		public void AutoHammerHitsEveryTwoSecondsAndGetsDearer()
		{
			Run("key Space");
			Game.Score = 35;
			Run("buy auto");
			Assert.Equal(0, Game.Score);
			long l_hits = Game.Hits;
			// One hit on purchase, then one each time the 2 s count runs out.
			Run("wait 10");
			Assert.Equal(l_hits + 4, Game.Hits);
			Assert.Contains("Text \"$ 75\"", Screen);

			Game.Score = 75;
			Run("buy auto");
			// After a second purchase the price rises from 75 to 93 and the cooldown drops to 1.9
			// s.
			Assert.Equal(93, Game.AutoClickUpgradeCost);
			Assert.Equal(1.9f, Game.GetMaxAutoHammerCooldown(), 3);
			Assert.Contains("Text \"$ 93\"", Screen);
		}

		[Fact]
		public void F5SavesAndF9LoadsTheGameBackAfterANewGame()
		{
			Run("key Space", "click 10");
			// The large score makes the first save longer, so the load below also shows that the
			// second save replaced the file completely.
			Game.Score = 999999999999;
			Run("key F5");
			Game.Score = 1000;
			Run("buy hammer", "buy nail", "buy auto");
			Game l_saved = Game;
			// Item8 of this tuple is Hits, the one field that the load frame changes.
			var l_state = (l_saved.Score, l_saved.CurrentHammerType, l_saved.CurrentNailType, l_saved.CurrentWoodType, l_saved.HammerTier, l_saved.NailTier, l_saved.WoodTier,
				l_saved.Hits, l_saved.Nails, l_saved.GetMaxAutoHammerCooldown(), l_saved.AutoClickUpgradeCost, l_saved.GetInitalCost());
			// This save is shorter than the one before it.
			Run("key F5", "key Escape", "key Space");
			Assert.Equal(0, Game.Score);

			Run("key F9");
			// The loaded Auto-Hammer hits once in the frame of the load.
			Assert.Equal(l_state with { Item8 = l_state.Item8 + 1 }, (Game.Score, Game.CurrentHammerType, Game.CurrentNailType, Game.CurrentWoodType, Game.HammerTier, Game.NailTier, Game.WoodTier,
				Game.Hits, Game.Nails, Game.GetMaxAutoHammerCooldown(), Game.AutoClickUpgradeCost, Game.GetInitalCost()));
			// The score is shown grouped in thousands, formatted with "n0" under the current
			// culture.
			Assert.Contains("ScoreText \"$ " + string.Format("{0:n0}", l_state.Score) + "\"", Screen);
		}

		[Fact]
		public void F9WithNoSaveLeavesTheGameAsItWas()
		{
			Run("key Space", "click 3");
			// The failed load prints its message, and the hits and the starting Steel hammer stay
			// as they were.
			Assert.Contains("File not found", Run("key F9"));
			Assert.Equal(3, Game.Hits);
			Assert.Equal(Helpers.HammerTypes.HT_Steel, Game.CurrentHammerType);
		}
	}
}
