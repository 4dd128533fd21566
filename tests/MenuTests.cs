/*
 * Drives the main menu and the store through a TestGame: tests click GUI elements by name or
 * screen point, press keys, run frames, then check what is shown, Configuration values, opened
 * URLs and the game's log. Menu builds a fresh game that is already at the main menu, and each
 * test disposes its own game with using.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Main menu (sound, feedback, Heyzap, back key, cheat corners) and the hearts store.</summary>
public class MenuTests
{
	const string QuitPrompt = "Are you sure you want to quit?";
	const string NoInternet = "oops! No internet connection. Please try again later.";

	static TestGame Menu()
	{
		TestGame game = new TestGame();
		game.WaitFor(ViewManager.MAIN_MENU);
		return game;
	}

	[Fact]
	public void MenuTogglesSoundOpensFeedbackChecksInAndOpensTheStore()
	{
		using TestGame game = Menu();
		// One press turns music and sound effects off together and swaps the button for
		// bt_sound_off; pressing that one turns both back on.
		game.Click("bt_sound");
		Assert.True(game.Shows("bt_sound_off"));
		Assert.False(Configuration.musicOn() || Configuration.soundFxOn());
		game.Click("bt_sound_off");
		Assert.True(game.Shows("bt_sound"));
		Assert.True(Configuration.musicOn() && Configuration.soundFxOn());

		game.Click("bt_feedback");
		Assert.NotEmpty(SystemInfo.deviceUniqueIdentifier);
		// Single fails unless exactly one URL was opened: the feedback address with {DEVICE_ID}
		// replaced by the device's identifier, which must not be empty.
		Assert.Equal(Configuration.WEBURL.Replace("{DEVICE_ID}", SystemInfo.deviceUniqueIdentifier), EngineHost.OpenedUrls.Single());

		game.Click("heyzap_button");
		game.Click("bt_get_hearts3");
		Assert.True(game.Shows("store_bg"));
		Assert.False(game.Shows("bt_play"));
		Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void BackKeyClosesTheStoreFirstThenAsksToQuit()
	{
		using TestGame game = Menu();
		game.Click("bt_get_hearts3");
		game.Key(KeyCode.Escape);
		game.Run(1);
		Assert.False(game.Shows("store_bg"));
		Assert.True(game.Shows("bt_play"));
		Assert.False(game.Shows(QuitPrompt));
		// A second press within 0.5 s is ignored.
		game.Key(KeyCode.Escape);
		game.Run(1);
		Assert.False(game.Shows(QuitPrompt));
		// Waiting 0.6 s gets past the half-second window, and the menu key then opens the quit
		// prompt just as the back key does.
		game.Wait(0.6f);
		game.Key(KeyCode.Menu);
		game.Run(1);
		Assert.True(game.Shows(QuitPrompt));
		// Never press OK here: it kills the process.
		game.Click("bt_cancel");
		// Cancel removes the prompt and its bg_UIDisabled overlay; the high-score button working
		// afterwards shows that the menu takes input again.
		Assert.False(game.Shows(QuitPrompt));
		Assert.False(game.Shows("bg_UIDisabled"));
		game.Click("bt_hscore");
		game.WaitFor(ViewManager.HIGH_SCORE);
	}

	/// <summary>Presses the left corner count times, then the right one.</summary>
	static void Cheat(TestGame game, int count)
	{
		// GUI points near the top-left and top-right corners of the screen.
		for (int i = 0; i < count; i++) game.Click(50, 50);
		game.Click(430, 50);
	}

	[Fact]
	public void CheatCornersCountOnTheLeftAndActOnTheRight()
	{
		using TestGame game = Menu();
		Configuration.playerName = "zed";
		// Counts traced below: 0 does nothing; 1 or 2 turns debugging on when it is off; 1 turns
		// it off when it is on; 4 changes nothing; 3 turns it off when it is on, but when it is
		// off it deletes all progress, resets the name to "Jumpy" and goes back to the splash
		// scene.
		Cheat(game, 0);
		Assert.False(Configuration.isDebugging);
		Cheat(game, 1);
		Assert.True(Configuration.isDebugging);
		Assert.True(game.Shows("DEBUG MODE"));
		Cheat(game, 1); // the count starts again after each check
		Assert.False(Configuration.isDebugging);
		Assert.False(game.Shows("DEBUG MODE"));
		Cheat(game, 2);
		Assert.True(Configuration.isDebugging);
		Assert.EndsWith("CHEAT: 1\ncheat code: 1\ncheat code: 2\n", Configuration.DebugString); // the game's own log
		Assert.True(game.Shows(Configuration.DebugString));
		Cheat(game, 4); // no such code
		Assert.True(Configuration.isDebugging);
		Cheat(game, 3); // with debugging on it only turns it off
		Assert.False(Configuration.isDebugging);
		Assert.Equal("zed", Configuration.playerName);
		Assert.Equal(ViewManager.MAIN_MENU, game.Scene);
		Cheat(game, 3);
		Assert.Equal("All user progress deleted!!!", Configuration.DebugString);
		Assert.Equal("Jumpy", Configuration.playerName);
		game.WaitFor(ViewManager.SPLASH, 2);
	}

	[Fact]
	public void StoreShowsPacksAndBalanceBuysOnlineAndHandlesFailureAndCancel()
	{
		using TestGame game = Menu();
		TapJoy.getInstance().heartsAward(7);
		game.Click("bt_get_hearts3");
		StoreUI store = game.Component<StoreUI>("MainMenu");
		for (int i = 1; i <= 5; i++)
			Assert.True(game.Shows("store_hearts_pack" + i));
		Assert.True(game.Shows("7"));
		try
		{
			// Reachability is static engine state, so finally restores it even when an assertion
			// fails.
			EngineHost.Reachability = NetworkReachability.NotReachable;
			game.Click("store_hearts_pack1");
			Assert.True(game.Shows(NoInternet));
			Assert.False(store._showLoading);
			game.Click("bt_ok");
			Assert.False(game.Shows(NoInternet));
		}
		finally { EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

		// Online the store locks while the device's purchase runs (nothing is bought in editor mode).
		game.Click("store_hearts_pack2");
		Assert.True(game.Shows("bt_loading"));
		game.Click("bt_close");
		Assert.True(game.Shows("store_bg"));
		// UserCanceled and PurchaseOrderFailed are called directly to end the pending purchase;
		// two frames later the loading button is gone.
		store.UserCanceled();
		game.Run(2);
		Assert.False(game.Shows("bt_loading"));

		game.Click("store_hearts_pack3");
		store.PurchaseOrderFailed();
		game.Run(2);
		Assert.False(game.Shows("store_bg"));
		Assert.False(game.Shows("bt_loading"));
		// A failed order closes the store and shows the error, and the balance stays at the 7
		// awarded above.
		Assert.True(game.Shows("oops! There was a problem trying to purchase your item. Please try again later"));
		game.Click("bt_ok");
		Assert.Equal(7, TapJoy.getInstance().totalHearts);

		game.Click("bt_get_hearts3");
		game.Click("bt_close");
		Assert.False(game.Shows("store_bg"));
		Assert.True(game.Shows("bt_play"));
	}

	[Fact]
	public void ConfirmedPurchaseAddsHeartsRemovesAdsAndCountsTheLives()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		StoreUI store = game.Component<StoreUI>("ManagerObject");
		// Confirming pack 3 brings the balance to 500, marks ads as removed, stores 500 as
		// livesCollected's "value" in the stats table and logs the dialog's id.
		store.PurchaseOrderConfirmed(Store.IAP_hearts_pack3);
		Assert.Equal(500, TapJoy.getInstance().totalHearts);
		Assert.True(StoreUI.BoughtStoreId(Store.IAP_remove_ads));
		Assert.Equal("500", ((Hashtable)Configuration.statsDictionary[Stats.livesCollected.ToString()])["value"].ToString());
		Assert.Contains("Will show dialog for id: " + Store.IAP_hearts_pack3, game.Log);
	}
}
