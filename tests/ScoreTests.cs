/*
 * Drives whole game flows through TestGame: playing to game over, the game-over and high-score
 * screens, sharing, hearts, the daily play streak, touch relay and toasts. Some tests seed the
 * score server's list through the TestGame constructor or StartServer, and read it back over HTTP
 * with ServerGet. NativeOutput captures what native code prints by redirecting file descriptor 1.
 * Assertions read Configuration statics, PlayerPrefs, the GUI rows and the game log, and each test
 * disposes its own TestGame.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

/// <summary>Game over, high scores, hearts, toasts and touches.</summary>
public class ScoreTests
{
	/// <summary>Plays a game of the first skin, drops the pig into a ravine and picks game over on the continue screen.</summary>
	static void PlayToGameOver(TestGame game)
	{
		game.StartGame();
		// Moving the pig 60 units down takes it out of the level, and the game reports a fall into
		// a ravine.
		game.Wait(3);
		Vector3 p = game.Pig.transform.position;
		game.Pig.transform.position = new Vector3(p.x, p.y - 60, p.z);
		// Stops after at most 300 frames, so a failure ends in the assert below instead of
		// hanging.
		for (int i = 0; i < 300 && GameManager.GameState != State.Continue; i++) game.Run();
		Assert.True(game.Shows("Jumpy Fell into a Ravine!"));
		game.Click("bt_game_over");
		Assert.Equal(State.GameOver, GameManager.GameState);
	}

	/// <summary>
	/// Looks up a stat by enum name in statsDictionary and parses its value through ToString; an
	/// unknown id throws. RuleTests uses it as well.
	/// </summary>
	internal static int Stat(Stats id)
	{
		return int.Parse(((Hashtable)Configuration.statsDictionary[id.ToString()])["value"].ToString());
	}

	/// <summary>
	/// Blocks on Result, so a failed request throws and fails the test.
	/// </summary>
	static string ServerGet(TestGame game, string request)
	{
		using HttpClient http = new HttpClient();
		return http.GetStringAsync("http://127.0.0.1:" + game.Port + "/" + request).Result;
	}

	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int to);
	[DllImport("libc")] static extern int close(int fd);

	/// <summary>What native code (the heyzapbridge stand-in) prints on standard output while the action runs.</summary>
	static string NativeOutput(Action action)
	{
		string path = System.IO.Path.GetTempFileName();
		using (System.IO.FileStream file = System.IO.File.OpenWrite(path))
		{
			// Keeps a copy of the stdout descriptor so it can be restored afterwards.
			int saved = dup(1);
			// Points descriptor 1 at the temp file, so whatever native code writes to stdout lands
			// there.
			dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
			// The finally block restores stdout and closes the copy even if the action throws.
			try { action(); }
			finally { dup2(saved, 1); close(saved); }
		}
		// The file is read only after its stream is disposed, so all written data is on disk.
		string text = System.IO.File.ReadAllText(path);
		System.IO.File.Delete(path);
		return text;
	}

	static void WaitUntil(TestGame game, Func<bool> done)
	{
		// Runs at most 500 frames, then asserts, so a condition that never comes true fails
		// instead of hanging.
		for (int i = 0; i < 500 && !done(); i++) game.Run();
		Assert.True(done());
	}

	[Fact]
	public void GameOverShowsStatsUnlocksThemesKeepsTheRenamedScoreAndSubmitsIt()
	{
		using TestGame game = new TestGame("[]");
		// Starting cumulativeScore at 4800 with a game score between 200 and 5200 puts the total
		// above 5000 and below 10000: enough for Easter, not for Pixel.
		ArrayList stats = Configuration.statsTemplate;
		foreach (Hashtable s in stats)
			if ((string)s["id"] == Stats.cumulativeScore.ToString()) s["value"] = 4800;
		Configuration.localStats = stats;
		PlayToGameOver(game);
		int score = ScoreManager.Instance.currentScore;
		Assert.True(score > 200 && score < 5200);
		// Each value is read from the GUI row right after its label.
		Assert.Equal(score.ToString(), game.Gui.SkipWhile(r => r.Text != "You scored:").ElementAt(1).Text);
		Assert.Equal(score.ToString(), game.Gui.SkipWhile(r => r.Text != "Best score:").ElementAt(1).Text);
		Assert.Equal((4800 + score).ToString(), game.Gui.SkipWhile(r => r.Text != "Total points:").ElementAt(1).Text);
		Assert.Equal(1, Stat(Stats.gamesPlayed));
		Assert.Equal(1, Stat(Stats.fellRavine));
		Assert.Equal(score, Stat(Stats.worstScore));
		Assert.Contains("Easter", Configuration.unlockedThemes.Cast<string>());
		Assert.DoesNotContain("Pixel", Configuration.unlockedThemes.Cast<string>());
		// The first game over turns the tutorial pref off; the default of 1 means a missing key
		// would fail the assert.
		Assert.Equal(0, PlayerPrefs.GetInt(Configuration.PrefsShowTutorial, 1));

		game.Click("bt_editname");
		game.Run(2);
		EngineHost.TypeText("Piggy");
		game.Run(2);
		Assert.True(game.Shows("Piggy"));
		// A second rename with the longer text is not taken, and the name stays Piggy.
		game.Click("bt_editname");
		game.Run(2);
		EngineHost.TypeText("Much too long");
		game.Run(2);
		Assert.Equal("Piggy", Configuration.playerName);

		// Going back to the menu keeps the score under the new name, marks it submitted, and the
		// server's all-time list has it.
		game.Click("bt_go_menu");
		game.WaitFor(ViewManager.MAIN_MENU);
		Hashtable kept = (Hashtable)Configuration.localScores[0];
		Assert.Equal("Piggy", kept["name"]);
		Assert.Equal(score.ToString(), kept["score"].ToString());
		Assert.True((bool)kept["submitted"]);
		Assert.Contains("\"name\":\"Piggy\",\"score\":" + score, ServerGet(game, "ScoreGet?type=alltime"));
	}

	[Fact]
	public void GameOverSharesGetsTheFacebookTemplateAndPlaysAgain()
	{
		using TestGame game = new TestGame("[]");
		PlayToGameOver(game);
		int score = ScoreManager.Instance.currentScore;
		// isDevelopment is static and shared by all tests, so finally resets it.
		Configuration.isDevelopment = true;
		try
		{
			game.Click("shareScore");
			// The Heyzap check-in is printed by native code, so it is captured with NativeOutput;
			// the expected text is HEYZAP_POST_SCORE with the score in place of {SCORE}.
			Assert.Contains("heyzapbridge: checkin(\"" + Strings.HEYZAP_POST_SCORE.Replace("{SCORE}", score.ToString()) + "\")", NativeOutput(() => game.Click("submitHeyzap")));
			game.Click("submitFacebook");
			WaitUntil(game, () => game.Log.Any(l => l.StartsWith("template: ")));
			// The score is formatted with N0 in the invariant culture, so 1234 shows as 1,234.
			Assert.Contains("template: I scored " + score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + " points! Can you beat me?", game.Log);
			game.Run(2);
			Assert.False(game.Shows("bt_loading"));
			// With the server stopped, the next submit shows the no-connection dialog; closing it
			// leaves no loading indicator and no exception in the log.
			game.StopServer();
			game.Click("submitFacebook");
			WaitUntil(game, () => game.Shows("oops! No internet connection. Please try again later."));
			game.Click("bt_ok");
			Assert.False(game.Shows("bt_loading"));
			Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
			game.Click("bt_playagain");
			WaitUntil(game, () => GameManager.GameState == State.Playing && game.Shows("bt_pause"));
			// Playing again loads the main level a second time, so the log holds two LoadLevel
			// main lines.
			Assert.Equal(2, game.Log.Count(l => l == "LoadLevel main"));
		}
		finally { Configuration.isDevelopment = false; }
	}

	[Fact]
	public void WithoutServerTheMenuStillComesAndUnsubmittedScoresAreSentNextTime()
	{
		using TestGame game = new TestGame(null, false);
		// The menu still comes up with no server, and no bees are loaded.
		game.WaitFor(ViewManager.MAIN_MENU);
		Assert.False(BeesManager.beesLoaded);
		PlayToGameOver(game);
		int first = ScoreManager.Instance.currentScore;
		// Escape leaves game over for the menu; with no server the score stays unsubmitted.
		EngineHost.Key(KeyCode.Escape, 10);
		game.WaitFor(ViewManager.MAIN_MENU);
		Assert.False((bool)((Hashtable)Configuration.localScores[0])["submitted"]);

		// Once a server runs, the next trip to the menu sends both scores.
		game.StartServer("[]");
		PlayToGameOver(game);
		game.Click("bt_go_menu");
		game.WaitFor(ViewManager.MAIN_MENU);
		Assert.Equal(2, Configuration.localScores.Count);
		Assert.All(Configuration.localScores.Cast<Hashtable>(), s => Assert.True((bool)s["submitted"]));
		// The trailing comma makes the match exact: a first score of 30 would not match a listed
		// 300.
		Assert.Contains("\"score\":" + first + ",", ServerGet(game, "ScoreGet?type=alltime"));
	}

	[Fact]
	public void HighScoresShowLocalScoresStatsAndWorldListsWithFlagsAndScroll()
	{
		// Builds one JSON entry whose date lies daysAgo days before now, in UTC.
		string Seed(string name, int score, double daysAgo, string country) => "{\"name\":\"" + name + "\",\"score\":" + score
			+ ",\"date\":\"" + DateTime.UtcNow.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"country\":\"" + country + "\"}";
		using TestGame game = new TestGame("[" + Seed("ann", 900, 0.1, "fr") + "," + Seed("bob", 800, 3, "de") + "," + Seed("cid", 700, 30, "xx") + "]");
		game.WaitFor(ViewManager.MAIN_MENU);
		// Fifteen local scores, 100 to 1500.
		Configuration.localScores = TestGame.Scores(Enumerable.Range(1, 15).Select(i => i * 100).ToArray());
		game.Click("bt_hscore");
		game.WaitFor(ViewManager.HIGH_SCORE);
		// The first view shows ranks 1 to 8 only, with the top score formatted by formatScore.
		Assert.True(game.Shows("1. Jumpy") && game.Shows("8. Jumpy") && !game.Shows("9. Jumpy"));
		Assert.True(game.Shows(Configuration.formatScore(1500)));
		// Dragging up scrolls far enough to show rank 11 and hide rank 1.
		EngineHost.Drag(240, 250, 240, 100, 5);
		game.Wait(3);
		Assert.True(game.Shows("11. Jumpy") && !game.Shows("1. Jumpy"));

		game.Click(204, 65);
		Assert.True(game.Shows("scoreLocalTab2") && game.Shows("Total games played"));
		// The first world tab shows ann, seeded 0.1 days ago, but not bob, seeded 3 days ago.
		game.Click(423, 296);
		game.Wait(1);
		Assert.True(game.Shows("scoresWorldTab1") && game.Shows("ann") && game.Shows("fr") && !game.Shows("bob"));
		// This tab reaches back far enough to list cid, seeded 30 days ago, as rank 3.
		game.Click(282, 65);
		game.Wait(1);
		Assert.True(game.Shows("cid") && game.Shows("none") && game.Shows("3."));
		EngineHost.Reachability = NetworkReachability.NotReachable; // fails as on a device, the server running
		// Switching tabs while unreachable opens an error window and bob's list is not shown.
		game.Click(204, 65);
		game.Wait(1);
		Assert.True(game.Find("bt_ok")?.InWindow == true && !game.Shows("bob"));
		game.Click("bt_ok");
		game.Click("bt_menu");
		game.WaitFor(ViewManager.MAIN_MENU);

		// With reachability back, the same route shows bob.
		EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		game.Click("bt_hscore");
		game.WaitFor(ViewManager.HIGH_SCORE);
		game.Click(423, 296);
		game.Wait(1);
		game.Click(204, 65);
		game.Wait(1);
		Assert.True(game.Shows("bob"));
		game.Key(KeyCode.Escape);
		game.WaitFor(ViewManager.MAIN_MENU);
	}

	[Fact]
	public void HeartsAreStoredEncryptedAndFoldPendingAwardsAndSpends()
	{
		using TestGame game = new TestGame(null, false);
		TapJoy hearts = TapJoy.getInstance();
		// Setting the total stores it encrypted.
		hearts.totalHearts = 5;
		Assert.True(Security.IsEncrypted(PlayerPrefs.GetString("prefsTotalHearts"), Configuration.EncryptionFlag));
		// 5 + 3 − 1 = 7, and a new TapJoy reads the same 7 back from prefs.
		hearts.heartsAward(3);
		hearts.heartsSpend(1);
		Assert.Equal(7, hearts.totalHearts);
		Assert.Equal(7, new TapJoy().totalHearts);
		// Spending exactly the total is allowed; one more is not.
		Assert.True(hearts.canSpendHearts(7));
		Assert.False(hearts.canSpendHearts(8));
		Assert.True(Security.IsEncrypted(PlayerPrefs.GetString("prefsSpentHearts"), Configuration.EncryptionFlag));
		game.StartGame();
		// The game HUD shows the total as "x 7".
		Assert.True(game.Shows("x 7"));
	}

	[Fact]
	public void PlayingOnTheNextDayReachesTheStreakActions()
	{
		using TestGame game = new TestGame(null, false);
		// Short date strings are the format the pref holds, as the later assert shows.
		string yesterday = DateTime.Today.AddDays(-1).ToShortDateString();
		PlayerPrefs.SetString("prefsDateLastPlayed", yesterday);
		game.StartGame();
		game.Run(5);
		Assert.Contains("action completed today -> " + DateTime.Today.ToShortDateString() + " / days : 2", game.Log);
		Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString("prefsDateLastPlayed"));

		TapJoy tapjoy = TapJoy.getInstance();
		// A second check on the same day logs "already played today" and leaves the count at 2.
		tapjoy.checkPlayAgainAction();
		Assert.Contains("already played today", game.Log);
		Assert.Equal(2, PlayerPrefs.GetInt("prefsDaysPlayedCount"));
		// Resetting the date to yesterday lets the first of the next two checks count a day (3);
		// the second is the same day.
		PlayerPrefs.SetString("prefsDateLastPlayed", yesterday);
		tapjoy.checkPlayAgainAction();
		tapjoy.checkPlayAgainAction();
		Assert.Contains(game.Log, l => l.EndsWith("/ days : 3"));
		PlayerPrefs.SetString("prefsDateLastPlayed", yesterday);
		tapjoy.checkPlayAgainAction();
		Assert.Contains(game.Log, l => l.EndsWith("/ days : 4"));
		PlayerPrefs.SetString("prefsDateLastPlayed", yesterday);
		// At the fifth day the count is logged, but no streak action line ends in days : 5.
		tapjoy.checkPlayAgainAction();
		Assert.Contains("days played: 5", game.Log);
		Assert.DoesNotContain(game.Log, l => l.EndsWith("/ days : 5"));
		// A last play three days ago breaks the streak and the count restarts at 1.
		PlayerPrefs.SetString("prefsDateLastPlayed", DateTime.Today.AddDays(-3).ToShortDateString());
		tapjoy.checkPlayAgainAction();
		Assert.Equal(1, PlayerPrefs.GetInt("prefsDaysPlayedCount"));
	}

	/// <summary>
	/// Records each touch phase FingerManager relays, adding the x position on end.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public string seen = "";
		void FingerBegin(Touch t) { seen += "B"; }
		void FingerMove(Touch t) { seen += "M"; }
		void FingerEnd(Touch t) { seen += "E" + (int)t.position.x; }
	}

	[Fact]
	public void FingerManagerRelaysTouchesAndToastShowsNotificationsOneAtATime()
	{
		using TestGame game = new TestGame(null, false);
		EngineHost.LoadScene(ViewManager.EMPTY_VIEW);
		GameObject fingers = new GameObject("fingers");
		fingers.AddComponent(typeof(FingerManager));
		Receiver receiver = (Receiver)fingers.AddComponent(typeof(Receiver));
		// A drag from x 10 to 110 gives one begin, three moves and an end at 110.
		EngineHost.Drag(10, 100, 110, 100, 4);
		game.Run(6);
		Assert.Equal("BMMME110", receiver.seen);
		// Frames shorter than the fixed step: every phase is still relayed once.
		Time.timeScale = 0.5f;
		EngineHost.Drag(10, 100, 110, 100, 4);
		game.Run(6);
		Assert.Equal("BMMME110BMMME110", receiver.seen);
		// timeScale is static, so it is put back to 1.
		Time.timeScale = 1;

		// The toast prefab starts notes at y 1.2.
		GameObject prefab = EngineHost.CreatePrefab("Notification");
		((GUIText)prefab.AddComponent(typeof(GUIText))).font = new Font();
		prefab.AddComponent(typeof(Notification));
		prefab.transform.position = new Vector3(0.5f, 1.2f, 0);
		Toast toast = new Toast(prefab);
		string started = "";
		// The first message starts at once and the second waits in a queue.
		toast.Message("one", 1f, delegate { started += "1"; });
		toast.Message("two", 1f, delegate { started += "2"; });
		Func<string, GameObject> note = text => EngineHost.Objects.FirstOrDefault(o => ((GUIText)o.GetComponent(typeof(GUIText)))?.text == text);
		Assert.Equal("1", started);
		game.Wait(1);
		// After one second the first note has moved from 1.2 to 0.7 while the second still sits at
		// 1.2.
		Assert.Equal(0.7f, note("one").transform.position.y, 3);
		Assert.Equal(1.2f, note("two").transform.position.y, 3);
		// At 1.6 s the second has not started; by 2.1 s it has, and the first is gone.
		game.Wait(0.6f);
		Assert.Equal("1", started);
		game.Wait(0.5f);
		Assert.Equal("12", started);
		Assert.Null(note("one"));
		toast.Message("three", 1f);
		// destroyAll removes both the shown note and the queued one.
		toast.destroyAll();
		game.Run(2);
		Assert.Null(note("two"));
		Assert.Null(note("three"));
		// A message after destroyAll starts and moves as usual.
		toast.Message("four", 1f);
		game.Wait(1);
		Assert.Equal(0.7f, note("four").transform.position.y, 3);
	}
}
