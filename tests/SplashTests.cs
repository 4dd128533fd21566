/*
 * Checks the splash: with one seeded server entry and a stored best score, the splash stays up
 * before four seconds, then the menu appears, bees load and that score becomes the first local
 * score.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void SplashMigratesAndShowsTheMenuAfterFourSeconds()
	{
		using TestGame game = new TestGame("[{\"name\": \"ann\", \"score\": 5000}]");
		PlayerPrefs.SetInt("LOCAL_BEST_SCORE", 1234);
		// Runs 195 frames of 0.02 seconds, just short of four seconds.
		game.Wait(3.9f);
		Assert.Equal(ViewManager.SPLASH, game.Scene);
		Assert.True(game.Shows("pelmevel"));
		game.WaitFor(ViewManager.MAIN_MENU, 1);
		Assert.True(game.Shows("bt_play"));
		Assert.True(BeesManager.beesLoaded);
		Assert.Equal("ann", ((Hashtable)BeesManager.Bees[0])["name"]);
		Assert.Equal(1234, int.Parse(((Hashtable)Configuration.localScores[0])["score"].ToString()));
		Assert.Equal(20, Configuration.localStats.Count);
	}
}
