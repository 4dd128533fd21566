/*
 * Tracks per-run counters and merges them into the persistent stats table from
 * Configuration.statsDictionary. startRecording zeroes the counters and stamps the start time;
 * game code bumps the public counters and calls startJump and stopJump; stopRecording folds
 * everything into the table with operate and writes it back through saveStats. Each table entry is
 * a Hashtable whose "value" is parsed as an int. The static helpers convert a multiplayer score to
 * points and points to a level capped at 99.
 */
using UnityEngine;
using System.Collections;

public class StatsManager : MonoBehaviour {	
	
	// Achievement Strings
	public static string ACH_PigPower					= "pigPower";
	public static string ACH_PigOut						= "pigOut";
	public static string ACH_BuzzOff					= "buzzOff";
	public static string ACH_NoRoastPigTonight			= "noRoastPigTonight";
	public static string ACH_Underachiever				= "underachiever";
	public static string ACH_Spiderpig					= "spiderpig";
	public static string ACH_Porker						= "porker";
	public static string ACH_WhenPigsFly				= "whenPigsFly";
	public static string ACH_Fireproof					= "fireproof";
	public static string ACH_TheBiggerTheyAreTheHarderTheyFall 
														= "theBiggerTheyAreTheHarderTheyFall";
	public static string ACH_Honeycomb					= "honeycomb";
	public static string ACH_BringHomeTheBacon			= "bringHomeTheBacon";
	public static string ACH_ReignDeer					= "reignDeer";
	
	public static string ACH_ArcticRush					= "themeUnlockArcticRush";
	public static string ACH_PixelRush					= "themeUnlockPixelRush";
	public static string ACH_HalloweenRush				= "themeUnlockHalloweenRush";
	public static string ACH_DesertRush					= "themeUnlockDesertRush";
	public static string ACH_NinjaRush					= "themeUnlockNinjaRush";
	public static string ACH_EasterRush					= "themeUnlockEasterRush";
	
	public static string ACH_OnYourMark					= "onYourMarkGetSetGo";
	public static string ACH_FirstPlace					= "firstPlace";
	public static string ACH_EatMyDust					= "eatMyDust";
	public static string ACH_RelayRacer					= "relayRacer";
	public static string ACH_Marathon					= "marathon";
	public static string ACH_BronzeMedal				= "bronzeMedal";
	public static string ACH_SilverMedal				= "silverMedal";
	public static string ACH_GoldMedal					= "goldMedal";
	
	public static string ACH_GoldenPig					= "goldenPig";
	
	
	/// <summary>
	/// Time.time at startRecording; play-time stats use the elapsed seconds rounded up.
	/// </summary>
	private float timeStart;
	
	public int fireHatsUsed;
	public int fireHatsCollected;
	public int landedFire;
	
	public int fellRavine;
	
	public int beesHit;
	
	public int multiplayerScore;
	public int multiplayerWin;
	public int multiplayerLoss;
	
	/// <summary>
	/// Largest score gained during a single jump in this run, measured in points rather than time.
	/// </summary>
	private int mostAirTime;
	private int startJumpScore;
	private int timesJumped;
	
	public int wingsCollected;
	
	public int livesUsed;
	public int livesCollected;
	public int livesPurchased;
	
	public int bigPig;
	
	/// <summary>
	/// Refreshed from the table in Start and after each stopRecording; CurrentBestScore is set only
	/// in Start.
	/// </summary>
	public static string 	BestScoreString;
	public static int 		CurrentBestScore;
	
	public static string	CumulativeScoreString;
	
	/// <summary>
	/// The cast and int.Parse are unchecked, so a missing or non-numeric bestScore entry throws
	/// here.
	/// </summary>
	void Start () {
		
		Hashtable h = (Hashtable)Configuration.statsDictionary[Stats.bestScore.ToString()];
		BestScoreString = h["value"].ToString();
		CurrentBestScore = int.Parse(BestScoreString);
		
	}
	
	/// <summary>
	/// Must run before stopRecording, which measures play time from timeStart.
	/// </summary>
	public void startRecording () {
		
		// RESET INSTANT STATS
		fireHatsUsed 		= 0;
		fireHatsCollected 	= 0;
		landedFire 			= 0;
		fellRavine 			= 0;
		mostAirTime			= 0;
		timesJumped 		= 0;
		beesHit 			= 0;
		multiplayerScore 	= 0;
		multiplayerWin 		= 0;
		multiplayerLoss 	= 0;
		
		timeStart			= Time.time;
		
		bigPig				= 0;
		
		wingsCollected		= 0;
		
		livesCollected 		= 0;
		livesUsed			= 0;
		
	}
	
	public void stopRecording () 
	{
		
		Hashtable allStats = Configuration.statsDictionary;
		
		if (allStats != null) {
			
			operate (ref allStats, Stats.gamesPlayed, 		StatOperation.add, 		1);
			// Elapsed seconds are rounded up, so a 12.1 second run records 13 for total, last,
			// shortest and longest play time.
			operate (ref allStats, Stats.totalPlayTime,		StatOperation.add, 		Mathf.CeilToInt(Time.time - timeStart));
			operate (ref allStats, Stats.lastPlayTime,  	StatOperation.set, 		Mathf.CeilToInt(Time.time - timeStart));
			// shortestPlayTime and worstScore use minor, which treats a stored value of 0 or less
			// as unset and takes the new value.
			operate (ref allStats, Stats.shortestPlayTime, 	StatOperation.minor, 	Mathf.CeilToInt(Time.time - timeStart));
			operate (ref allStats, Stats.longestPlayTime, 	StatOperation.greater, 	Mathf.CeilToInt(Time.time - timeStart));

			operate (ref allStats, Stats.bestScore, 		StatOperation.greater, 	ScoreManager.Instance.currentScore);
			operate (ref allStats, Stats.worstScore, 		StatOperation.minor, 	ScoreManager.Instance.currentScore);
			
			operate (ref allStats, Stats.cumulativeScore, 	StatOperation.add,		ScoreManager.Instance.currentScore);
			
			operate (ref allStats, Stats.highestLevel, 		StatOperation.greater, 	GameManager.Instance.currentLevel);
			
			operate (ref allStats, Stats.fireHatsCollected, StatOperation.add, 						fireHatsCollected);
			operate (ref allStats, Stats.fireHatsUsed, 		StatOperation.add, 						fireHatsUsed);
			operate (ref allStats, Stats.landedFire, 		StatOperation.add, 						landedFire);
			
			operate (ref allStats, Stats.fellRavine, 		StatOperation.add, 						fellRavine);
			
			operate (ref allStats, Stats.mostAirTime, 		StatOperation.greater, 					mostAirTime);
			operate (ref allStats, Stats.timesJumped, 		StatOperation.add, 						timesJumped);
			
			operate (ref allStats, Stats.beesHit, 			StatOperation.add, 						beesHit);
			
			operate (ref allStats, Stats.bigPigsCollected, 	StatOperation.add, 						bigPig);
			
			operate (ref allStats, Stats.wingsCollected, 	StatOperation.add, 						wingsCollected);
			
			operate (ref allStats, Stats.livesCollected,	StatOperation.add, 						livesCollected);
			operate (ref allStats, Stats.livesUsed,			StatOperation.add, 						livesUsed);
			
			// The public strings are read after the merge, so they already include this run.
			Hashtable h = (Hashtable)allStats[Stats.bestScore.ToString()];
			BestScoreString = h["value"].ToString();
			
			h = (Hashtable)allStats[Stats.cumulativeScore.ToString()];
			CumulativeScoreString = h["value"].ToString();
			
			// save
			saveStats(allStats);
			
			allStats = null;
			
		}
	}
	
	/// <summary>
	/// Keeps only the entry Hashtables, in the table's unspecified key order, and hands that list
	/// to Configuration.localStats; the keys themselves are dropped.
	/// </summary>
	void saveStats (Hashtable allStats) {
		ArrayList statValues = new ArrayList();
		foreach (string key in allStats.Keys) {
				statValues.Add(allStats[key]);
			}
			
		Configuration.localStats = statValues;
	}
	
	/// <summary>
	/// Stats are updated and saved only when statsDictionary is there.
	/// </summary>
	public void updateStat (Stats stat, int value, StatOperation operation) {
		
		Hashtable allStats = Configuration.statsDictionary;
		if (allStats != null) 
		{
		
		
			// update
			operate (ref allStats, stat, operation, value);
			saveStats(allStats);
		}
		
		allStats = null;
	}
	
	public void startJump () {
		startJumpScore = ScoreManager.Instance.currentScore;
		timesJumped++;
	}
	
	public void stopJump () {
		// Example: a jump starting at score 300 and ending at 420 gives airScore 120, which
		// replaces mostAirTime only if larger.
		int airScore = ScoreManager.Instance.currentScore - startJumpScore;
		mostAirTime = mostAirTime < airScore ? airScore : mostAirTime;
	}
	
	/// <summary>
	/// h is the entry object stored in the table, so the change lands in place, and the final
	/// assignment stores it again under the same key. A missing key or a non-numeric value throws.
	/// </summary>
	void operate (ref Hashtable allStats, Stats key, StatOperation operation, int val) {
		
		Hashtable h = (Hashtable)allStats[key.ToString()];
		int current = int.Parse(h["value"].ToString());
		
		switch (operation) {
			case StatOperation.add:
				current += val;
				break;
			case StatOperation.subtract:
				current -= val;
				break;
			// Example: stored 100 and val 80 keeps 100.
			case StatOperation.greater:
				if (val > current) {
					current = val;
				}
				break;
			case StatOperation.minor:
				// Example: stored 0 and val 45 gives 45; stored 30 and val 45 keeps 30; stored 30
				// and val 12 gives 12.
				if (current <= 0) {
					current = val;
				}
				else if (val < current) {
					current = val;
				}
				break;
			case StatOperation.set:
				current = val;
				break;
		}
		
		h["value"] = current;
		allStats[key.ToString()] = h;
	}
	
	public void unlockAchievement (string achievementId) {
		if (!Configuration.isDebugging && Configuration.isDevice()) {
		}
	}
	
	public static void unlockThemeAchievement (string themeId) {
		if (!Configuration.isDebugging && Configuration.isDevice()) {
			PigrushMode mode = (PigrushMode)System.Enum.Parse(typeof(PigrushMode), themeId);
			switch (mode) {
				case PigrushMode.Arctic:
					break;
				case PigrushMode.Desert:
					break;
				case PigrushMode.Halloween:
					break;
				case PigrushMode.Ninja:
					break;
				case PigrushMode.Pixel:
					break;
				case PigrushMode.Reigndeer:
					break;
			}
		}
	}
	
	/// <summary>
	/// Zero scores 1 point, negatives 0, positives ceil(score/1000)+3: 2500 gives ceil(2.5)+3 = 6,
	/// 1000 gives 4.
	/// </summary>
	public static int CalculateMPPoints (int mpscore) {
		if (mpscore == 0) {
			return 1;
		}
		if (mpscore > 0) {
			return Mathf.CeilToInt(mpscore / 1000f) + 3;
		}
		return 0;
	}
	
	public static int GetCharacterLevel (int points) {
		float a = 7f;
		float b = 2f;
		float c = 4f;
		
		// Computes floor(-3.5 + sqrt(12.25 + 4 + points)): 0 points gives floor(-3.5 + 4.03) = 0,
		// and 10 points gives floor(-3.5 + 5.12) = 1.
		int level = (int)System.Math.Floor((float)(-(a / b) + System.Math.Sqrt(a / b * (a / b) - (-c - points))) / 1f);
		// 10490 points gives sqrt(10506.25) = 102.5, exactly 99, and any higher total stays at 99.
		if (level > 99) {
			level = 99;
		}
		return level;
	}

}
