/*
 * Walks the skin selector, the instructions screen and theme unlocking through TestGame clicks and
 * timed waits. Selector opens a game at the main menu, sets cumulativeScore, then enters the
 * selector, so each lock and points-left text follows from that score. Turn clicks and waits a
 * second before the next assert. The last test calls Configuration.UpdateUnlockedThemes directly
 * to check the score and purchase rules without the selector.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Skin selector, instructions and theme unlocking.</summary>
public class SkinTests
{
	/// <summary>
	/// Reads localStats, changes cumulativeScore in place and assigns the list back so it is
	/// stored; if the id is missing nothing changes.
	/// </summary>
	static void SetCumulativeScore(int value)
	{
		ArrayList stats = Configuration.localStats;
		foreach (Hashtable stat in stats)
			if ((string)stat["id"] == Stats.cumulativeScore.ToString())
				stat["value"] = value;
		Configuration.localStats = stats;
	}

	/// <summary>
	/// The score is set after the menu appears and before the selector opens, so the selector reads
	/// it. The caller disposes the returned game.
	/// </summary>
	static TestGame Selector(int cumulativeScore = 0)
	{
		TestGame game = new TestGame();
		game.WaitFor(ViewManager.MAIN_MENU);
		SetCumulativeScore(cumulativeScore);
		game.Click("bt_play");
		game.WaitFor(ViewManager.SKIN_SELECTOR);
		return game;
	}

	static void Turn(TestGame game, string button)
	{
		game.Click(button);
		game.Wait(1);
	}

	[Fact]
	public void SelectorBrowsesTheSkinsShowsLocksAndPlaysAnUnlockedOne()
	{
		using TestGame game = Selector(10000);
		SkinSelector selector = game.Component<SkinSelector>("SkinSelector");
		Assert.True(game.Shows("Total points:") && game.Shows("10000"));
		// Nine pages visit all eight skins and wrap back to the first; i % 8 checks that GameMode
		// follows the page.
		for (int i = 0; i <= 8; i++)
		{
			Hashtable skin = (Hashtable)SkinSelector.Skins[i % 8];
			Assert.True(game.Shows((string)skin["name"]));
			Assert.True(game.Shows((string)skin["description"]));
			Assert.Equal((PigrushMode)(i % 8), GameManager.GameMode);
			switch (i)
			{
				case 0: // Free
				case 2: // Score 5000, passed
					Assert.False(game.Shows("skinSelectorLock"));
					Assert.True(game.Shows("skinSelectorButtonPlay"));
					break;
				case 1: // ScoreOrIAP 20000
					Assert.True(game.Shows("skinSelectorLock"));
					// 20000 − 10000 leaves 10000.
					Assert.True(game.Shows("10000 points left"));
					Assert.True(game.Shows("skinSelectorButtonUnlockNow"));
					break;
				case 3: // IAP
					Assert.True(game.Shows("skinSelectorLock"));
					Assert.True(game.Shows("skinSelectorButtonBuy"));
					Assert.DoesNotContain(game.Gui, r => r.Text != null && r.Text.EndsWith("points left"));
					// Cancel hides the loading indicator, a failure shows its message, and success
					// with the skin's inappid records the purchase and unlocks it.
					game.Click("skinSelectorButtonBuy");
					Assert.True(game.Shows("bt_loading"));
					selector.userCancel("");
					game.Run(2);
					Assert.False(game.Shows("bt_loading"));
					game.Click("skinSelectorButtonBuy");
					selector.purchaseFail("no sale");
					game.Run(2);
					Assert.True(game.Shows("no sale"));
					game.Click("bt_ok");
					selector.purchaseSucess((string)skin["inappid"]);
					game.Run(2);
					Assert.Contains("Reigndeer", Configuration.purchasedThemes.Cast<string>());
					Assert.False(game.Shows("skinSelectorLock"));
					Assert.True(game.Shows("skinSelectorButtonPlay"));
					break;
				case 4: // Score 10000, not passed
					// 10000 − 10000 leaves 0 and the skin stays locked, because the score must be
					// strictly above the threshold.
					Assert.True(game.Shows("0 points left"));
					break;
				case 7: // Score 50000: no button
					// 50000 − 10000 leaves 40000.
					Assert.True(game.Shows("40000 points left"));
					Assert.False(game.Shows("skinSelectorButtonUnlockNow") || game.Shows("skinSelectorButtonPlay"));
					break;
			}
			if (i < 8) Turn(game, "skinSelectorButtonNext");
		}
		// After the loop the selector is back on skin 0, so Back goes to 7, and three Nexts reach
		// skin 2, Easter.
		Turn(game, "skinSelectorButtonBack");
		Assert.True(game.Shows((string)((Hashtable)SkinSelector.Skins[7])["name"]));
		Turn(game, "skinSelectorButtonNext");
		Turn(game, "skinSelectorButtonNext");
		Turn(game, "skinSelectorButtonNext");
		Assert.Equal(PigrushMode.Easter, GameManager.GameMode);
		game.Click("skinSelectorButtonPlay");
		game.WaitFor(ViewManager.TUTORIAL);
		Assert.Equal(PigrushMode.Easter, GameManager.GameMode);
	}

	[Fact]
	public void MenuButtonAndBackKeyLeaveTheSelector()
	{
		using TestGame game = Selector();
		game.Click("bt_menu_small");
		game.WaitFor(ViewManager.MAIN_MENU);
		game.Click("bt_play");
		game.WaitFor(ViewManager.SKIN_SELECTOR);
		game.Key(KeyCode.Escape);
		game.WaitFor(ViewManager.MAIN_MENU);
	}

	[Fact]
	public void InstructionsTurnPagesEveryTwoSecondsCanBeSwitchedOffAndPlay()
	{
		using TestGame game = Selector();
		game.Click("skinSelectorButtonPlay");
		game.WaitFor(ViewManager.TUTORIAL);
		// Each page shows for two seconds: still page 01 at 1.8 s, page 02 at 2.2 s, page 08 at
		// 14.7 s, then back to 01 at 16.9 s.
		Assert.True(game.Shows("bg_instructions01"));
		game.Wait(1.8f);
		Assert.True(game.Shows("bg_instructions01"));
		game.Wait(0.4f);
		Assert.True(game.Shows("bg_instructions02"));
		game.Wait(12.5f);
		Assert.True(game.Shows("bg_instructions08"));
		game.Wait(2.2f);
		Assert.True(game.Shows("bg_instructions01"));

		// Each click toggles the pref; the third sets 0, which playing keeps.
		game.Click("Don't show this again");
		Assert.Equal(0, PlayerPrefs.GetInt(Configuration.PrefsShowInstructions));
		game.Click("Don't show this again");
		Assert.Equal(1, PlayerPrefs.GetInt(Configuration.PrefsShowInstructions));
		game.Click("Don't show this again");
		game.Click("bt_play_small");
		game.WaitFor(ViewManager.MAIN_VIEW);
		Assert.Equal(0, PlayerPrefs.GetInt(Configuration.PrefsShowInstructions));
	}

	[Fact]
	public void ThemesUnlockFreeAtOnceByScoreStrictlyAboveOrByPurchase()
	{
		using TestGame game = new TestGame();
		game.WaitFor(ViewManager.MAIN_MENU);
		// Exactly 5000 is not above Easter's threshold, so only Normal is unlocked.
		SetCumulativeScore(5000);
		Configuration.UpdateUnlockedThemes();
		Assert.Equal(new[] { "Normal" }, Configuration.unlockedThemes.Cast<string>());

		// 20001 unlocks Easter, Halloween and Pixel by score and the purchases add Arctic and
		// Ninja; Desert, though purchased, is not listed. The names are sorted before comparing.
		SetCumulativeScore(20001);
		Configuration.purchasedThemes = new ArrayList { "Arctic", "Ninja", "Desert" };
		Configuration.UpdateUnlockedThemes();
		Assert.Equal(new[] { "Arctic", "Easter", "Halloween", "Ninja", "Normal", "Pixel" },
			Configuration.unlockedThemes.Cast<string>().OrderBy(s => s));
	}
}
