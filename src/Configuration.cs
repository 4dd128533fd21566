using System.Text;
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Configuration {
	public static string AppName = "Pigrush";
	public static string DeviceId = string.Empty;
	public static string APIVersion = "2";
	public static bool isDevelopment = false;
	public static string BundleID = string.Empty;
	public static string PrefsShowInstructions = "PREFS_SHOW_INSTRUCTIONS";
	public static string PrefsShowTutorial = "PREFS_SHOW_TUTORIAL";
	
	public static string SupportURL = "http://pigrush.example/support";
	public static string WEBURL = "https://moreapps.example/moreapps/android/?app=com.example.google.pig_rush&device={DEVICE_ID}";
	
	public static string DebugLogString = string.Empty;
	public static string DebugString = "debug";
	
	public static bool isDebugging = false;
	
	public static int MaxNameCharacters = 10;
	public static string GATEWAY = "http://metrics.example/";
	public static Vector2 NativeResolution = new Vector2(480, 320);
	public static string EncryptionPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";
	
	public delegate void CheckAndSubmitScoreDelegate();
	
	public static string EncryptionFlag = "!==ENCRYPTED==!";
	public static string PPY_HIGHSCORE_ID = "highScoreBoard";
	
	public static void SetBundleID(string bundleid) {
		Debug.Log("Set bundle id: " + bundleid);
		BundleID = bundleid;
	}/*SetBundleID*/
	
	public static bool isDevice () {
		return Application.platform != RuntimePlatform.OSXEditor;
	}/*isDevice*/
	
	public static bool hasInternet() {
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
		    Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			return true;
		}/*if*/
		
		return false;
	}/*hasInternet*/
	
	//-------------------------
	// SETTINGS STUFF
	//-------------------------
	private const string PREF_SOUND_ON = "prefsSoundsOn";
	private const string MUSIC_ON = "musicSoundOn";
	
	public static bool soundFxOn() {
		if (!PlayerPrefs.HasKey(PREF_SOUND_ON)) {
			setSoundFx(true);
		}/*if*/
		
		return PlayerPrefs.GetInt(PREF_SOUND_ON) == 1;
	}/*soundOn*/
	
	public static void setSoundFx(bool value) {
		PlayerPrefs.SetInt(PREF_SOUND_ON, (value ? 1 : 0));
	}/*setSound*/
	
	public static bool musicOn() {
		if (!PlayerPrefs.HasKey(MUSIC_ON)) {
			setMusic(true);
		}/*if*/
		
		return PlayerPrefs.GetInt(MUSIC_ON) == 1;
	}/*musicOn*/
	
	public static void setMusic(bool value) {
		PlayerPrefs.SetInt(MUSIC_ON, (value ? 1 : 0));
	}/*setMusic*/
	
	/**
	 * Local scores items stored on the device
	 */ 
	private const string PrefLocalScores = "prefLocalScores";
	public static ArrayList localScores {
		get {
			ArrayList list = new ArrayList();
			if (PlayerPrefs.HasKey(PrefLocalScores)) {
				string s = PlayerPrefs.GetString(Configuration.PrefLocalScores);
				
				// Decode and decrypt
				list = (ArrayList) JsonDecode(s);
			}/*if*/
			
			// A missing key or a decode that yields null both give an empty list, so callers never
			// receive null.
			if (list == null) {
				return new ArrayList();
			}/*if*/
			
			return list;
		}/*get*/
		set {
			string s = JSON.JsonEncode(value);
			
			// Encrypt
			string encrypted = Security.Encrypt(s, EncryptionPassword, EncryptionFlag);
			
			PlayerPrefs.SetString(PrefLocalScores, encrypted);
		}/*set*/
	}/*localScores*/
	
	/**
	 * Add a score item to the local scores
	 * 
	 * Score board must allow only 10 entries
	 */ 
	public static void addToLocalScores(int score) {
		ArrayList list = localScores;
		
		// While under 10 entries every score is kept, whatever its value, so the board only starts
		// filtering once full.
		if (list.Count < 10) {
			// If we havent reached max 10 entries, just add a new one
			list.Add(getScoreItem(score));
			
		}else {
			// Order the scores to find where our potential new score could go
			list.Sort(new ScoreComparerDesc());
			
			// See if the new score beats any of them
			bool madeit = false;
			foreach(Hashtable score_pos in list) {
				int past_score = int.Parse(score_pos["score"].ToString());
				
				// Ties count as making it, so a score equal to the current lowest still replaces
				// it.
				if (score >= past_score) {
					// We made it to high scores !!!
					madeit = true;
					break;
				}/*if*/
			}/*foreach*/
			
			// If we have beaten one of them, replace and add
			if (madeit) {
				// Remove last item in descending order
				list.RemoveAt(list.Count-1);
				
				// Add new score
				list.Add(getScoreItem(score));
			}/*if madeit*/
		}/*if*/
		
		localScores = list;
	}/*addToLocalScores*/
	
	/**
	 * Most played stats which character, theme 
	 */
	private const string PrefLocalStats = "prefLocalStats";
	public static ArrayList localStats {
		get {
			ArrayList list = new ArrayList();
			if (PlayerPrefs.HasKey(PrefLocalStats)) {
				string s = PlayerPrefs.GetString(Configuration.PrefLocalStats);
				
				// Decode and decrypt
				list = (ArrayList) JsonDecode(s);
				
				// Sorted by "order" so stats come back in the statsTemplate order, 0 upward,
				// whatever order they were saved in.
				if (list != null) {
					// Order the list by order value
					list.Sort(new StatsOrderComparer());
				}/*if*/
			}/*if*/
			
			if (list == null) {
				return new ArrayList();
			}/*if*/
			
			return list;
		}/*get*/
		set {
			string s = JSON.JsonEncode(value);
			
			// Encrypt
			string encrypted = Security.Encrypt(s, EncryptionPassword, EncryptionFlag);
			
			PlayerPrefs.SetString(PrefLocalStats, encrypted);
		}/*set*/
	}/*localStats*/
	
	/**
	 * Achievements tags
	 */ 
	private const string PrefLocalTags = "prefLocalTags";
	public static ArrayList localTags {
		get {
			ArrayList list = new ArrayList();
			if (PlayerPrefs.HasKey(PrefLocalTags)) {
				list = (ArrayList) JSON.JsonDecode(PlayerPrefs.GetString(Configuration.PrefLocalTags));
				
				if (list != null) {
					// Order the list by order value
					list.Sort(new StatsOrderComparer());
				}/*if*/
			}/*if*/
			
			if (list == null) {
				return new ArrayList();
			}/*if*/
			
			return list;
		}/*get*/
		set {
			string s = JSON.JsonEncode(value);
			// Unlike scores and stats, tags are stored as plain JSON without encryption;
			// JsonDecode is not used when reading them.
			PlayerPrefs.SetString(PrefLocalTags, s);
		}/*set*/
	}/*localTags*/
	
	/**
	 * Local Best Score
	 */
	private static string PrefBestScore = "LOCAL_BEST_SCORE";
	public static int bestScoreDeprecated {
		get {
			return PlayerPrefs.GetInt(PrefBestScore, 0);
		}/*get*/
		set {
			PlayerPrefs.SetInt(PrefBestScore, value);
		}/*set*/
	}/*bestScore*/
	
	/**
	 * Local Player Name
	 */
	private static string PrefPlayerName = "LOCAL_PLAYER_NAME";
	public static string playerName {
		get {
			return PlayerPrefs.GetString(PrefPlayerName, "Jumpy");
		}/*get*/
		set {
			PlayerPrefs.SetString(PrefPlayerName, value);
		}/*set*/
	}/*playerName*/
	
	// Used by existing players
	private static string PrefGameCenterLocalAlias = "GAME_CENTER_LOCAL_ALIAS";
	public static string GameCenterLocalAlias {
		get {
			return PlayerPrefs.GetString(PrefGameCenterLocalAlias, string.Empty);
		}/*get*/
		set {
			PlayerPrefs.SetString(PrefGameCenterLocalAlias, value);
		}/*set*/
	}/*GameCenterLocalAlias*/
	
	// Dictionary of the stats for updates
	public static Hashtable statsDictionary {
		get {
			ArrayList stats = localStats;
			
			Hashtable dict = new Hashtable();
			foreach (Hashtable stat in stats) {
				// Hashtable.Add throws on a duplicate key, so two stats with the same "id" make
				// this getter fail.
				dict.Add(stat["id"], stat);
			}/*foreach*/
				
			return dict;
		}/*get*/
	}/*statsDictionary*/
	
	public static object JsonDecode(string jsonencrypted) {
		if (jsonencrypted != null) {
			string json = jsonencrypted;
			
			// Only values carrying EncryptionFlag are decrypted; other stored strings are parsed
			// as plain JSON.
			if (Security.IsEncrypted(jsonencrypted, EncryptionFlag)) {
				// decrypt
				json = Security.Decrypt(jsonencrypted, EncryptionPassword, EncryptionFlag);
				
			}else {
				Debugger.Log("not encrypted: " + json);
			}/*if encryption*/
			
			return JSON.JsonDecode(json);
		}/*if not null*/
		
		return null;
	}/*JsonDecode*/
	
	public static void checkAndSubmitScores(int currentScore, CheckAndSubmitScoreDelegate myDel) {
		
		// While debugging, scores are neither stored nor submitted and the delegate runs at once.
		if (Configuration.isDebugging) {
			myDel();
		
		}else {
			// Add score to local score list
			addToLocalScores(currentScore);
			
			// Check to see if the scores already been submitted
			ArrayList scores = localScores;
			ArrayList toSubmit = new ArrayList();
			foreach(Hashtable score in scores) {
				bool submitted = (bool) score["submitted"];
				if (!submitted) {
				   toSubmit.Add(score);  
				}/*if*/
			}/*foreach*/
			if (toSubmit.Count > 0) {
				// send request to submit new ones
				SubmitScoreService request = new SubmitScoreService();
				// Either callback ends by calling myDel, so the caller continues whether
				// submission succeeds or fails; failed entries stay unsubmitted and are sent again
				// on the next call.
				request.Request(toSubmit, () => {
					// Success
					foreach(Hashtable sub_score in toSubmit) {
						foreach (Hashtable local_score in scores) {
							// Reference equality on purpose: only the exact Hashtable objects sent
							// are marked, so two entries with equal contents are not confused.
							if (sub_score == local_score) {
								local_score["submitted"] = true;
							}/*if*/
						}/*foreach*/
					}/*foreach*/
					// Save into prefs again
					localScores = scores;
					
					// Move on
					myDel();
				}, (string message) => {
					// Fail ... no connection
					Debugger.Log("no connection or failure");
					myDel();
				});
				
			}else {
				// Move on
				myDel();
			}/*if*/
		}/*if*/
	}/*checkAndSubmitScores*/
	
	// Generate a fake local score for upgraders who have best score deprecated
	public static ArrayList firstLocalScore {
		get {
			ArrayList list = new ArrayList();
			int score = bestScoreDeprecated;
			if (score > 0) {
				Hashtable item = getScoreItem(bestScoreDeprecated);
				item["submitted"] = true;
				list.Add(item);
			}/*if*/
			return list;
		}/*get*/
	}/*firstLocalScore*/
	
	/**
	 * The stats table structure for managing stats when video game is played
	 * 
	 * The order starts at 0
	 */
	public static ArrayList statsTemplate {
		get {
			ArrayList list = new ArrayList();
			list.Add(getStatItem("Total play time",Stats.totalPlayTime.ToString(),0, "hms", 0));
			list.Add(getStatItem("Total games played",Stats.gamesPlayed.ToString(),0, string.Empty, 1));
			list.Add(getStatItem("Longest play time",Stats.longestPlayTime.ToString(),0, "s", 2));
			list.Add(getStatItem("Shortest play time",Stats.shortestPlayTime.ToString(),0, "s", 3));
			list.Add(getStatItem("Last play time",Stats.lastPlayTime.ToString(),0, "s", 4));
			list.Add(getStatItem("Highest level",Stats.highestLevel.ToString(),0, string.Empty, 5));
			list.Add(getStatItem("Best score",Stats.bestScore.ToString(),bestScoreDeprecated, string.Empty, 6));
			list.Add(getStatItem("Worst score",Stats.worstScore.ToString(),0, string.Empty, 7));
			list.Add(getStatItem("Cumulative score",Stats.cumulativeScore.ToString(),0, string.Empty, 8));
			list.Add(getStatItem("Fire hats collected",Stats.fireHatsCollected.ToString(),0, string.Empty, 9));
			list.Add(getStatItem("Fire hats used",Stats.fireHatsUsed.ToString(),0, string.Empty, 10));
			list.Add(getStatItem("Big pig items",Stats.bigPigsCollected.ToString(),0, string.Empty, 11));
			list.Add(getStatItem("Landed in fire",Stats.landedFire.ToString(),0, string.Empty, 12));
			list.Add(getStatItem("Fell into ravine",Stats.fellRavine.ToString(),0, string.Empty, 13));
			
			list.Add(getStatItem("Times jumped",Stats.timesJumped.ToString(),0, string.Empty, 14));
			list.Add(getStatItem("Most airtime",Stats.mostAirTime.ToString(),0, string.Empty, 15));
			list.Add(getStatItem("Number of bees hit",Stats.beesHit.ToString(),0, string.Empty, 16));
			
			list.Add(getStatItem("Wings Collected",Stats.wingsCollected.ToString(),0, string.Empty, 17));
			list.Add(getStatItem("Hearts Collected",Stats.livesCollected.ToString(),0, string.Empty, 18));
			list.Add(getStatItem("Hearts Used",Stats.livesUsed.ToString(),0, string.Empty, 19));
			return list;
		}/*get*/
	}/*statsTemplate*/
	
	/**
	 * Return a Hashtable representing the score structure
	 */
	public static Hashtable getScoreItem (int score) {
		Hashtable item = new Hashtable();
		item.Add("name", playerName);
		item.Add("score",score);
		item.Add("date", TimeStamp());
		item.Add("submitted", false);
		return item;
	}/*getScoreItem*/
	
	/**
	 * Return a Hashtable representing the game stat structure
	 */
	public static Hashtable getStatItem(string name, string id, object value, string unit, int index) {
		Hashtable item = new Hashtable();
		item.Add("name", name);
		item.Add("id", id);
		item.Add("value", value);
		item.Add("unit", unit);
		item.Add("order", index);
		return item;
	}/*getStatItem*/
	
	/**
	 * Persist purchased skins ... locally
	 * 
	 * Using JSON:
	 * [{skin_id}, {skin_id}, ...]
	 */
	private const string PrefUserPurchasedThemes = "PREF_USER_PURCHASED_THEMES";
	public static ArrayList purchasedThemes {
		get {
			ArrayList list = new ArrayList();
			if (PlayerPrefs.HasKey(PrefUserPurchasedThemes)) {
				string s = PlayerPrefs.GetString(PrefUserPurchasedThemes);
				
				// Decode and decrypt
				list = (ArrayList) JsonDecode(s);
				
			}/*if*/
			
			if (list == null) {
				return new ArrayList();
			}/*if*/
			
			return list;
		}/*get*/
		set {
			string s = JSON.JsonEncode(value);
			
			// Encrypt
			string encrypted = Security.Encrypt(s, EncryptionPassword, EncryptionFlag);
			
			PlayerPrefs.SetString(PrefUserPurchasedThemes, encrypted);
		}/*set*/
	}/*purchasedThemes*/
	
		/**
	 * Persist unlocked skins ... locally
	 * 
	 * Using JSON:
	 * [{skin_id}, {skin_id}, ...]
	 */
	private const string PrefUserUnlockedThemes = "PREF_USER_UNLOCKED_THEMES";
	private static ArrayList _unlockedThemes;
	public static ArrayList unlockedThemes {
		get {
			// Decoded once and cached; the setter clears the cache so the next read decodes the
			// freshly stored value.
			if (_unlockedThemes == null) {
				_unlockedThemes = new ArrayList();
				if (PlayerPrefs.HasKey(PrefUserUnlockedThemes)) {
					string s = PlayerPrefs.GetString(PrefUserUnlockedThemes);
				
					// Decode and decrypt
					_unlockedThemes = (ArrayList) JsonDecode(s);
				
				}/*if*/
			}/*if*/
			
			return _unlockedThemes;
		}/*get*/
		set {
			string s = JSON.JsonEncode(value);
			
			// Encrypt
			string encrypted = Security.Encrypt(s, EncryptionPassword, EncryptionFlag);
			
			PlayerPrefs.SetString(PrefUserUnlockedThemes, encrypted);
			_unlockedThemes = null;
		}/*set*/
	}/*unlockedThemes*/
	
	/**
	 * Whenever stats or IAP occur, check to see if new themes
	 * are unlocked
	 */
	public static void UpdateUnlockedThemes() {
		// Go through all skins and check if any need to be
		// unlocked, if free one add right away
		ArrayList arrUnlocked = Configuration.unlockedThemes;
		ArrayList arrPurchased = Configuration.purchasedThemes;
		
		// Despite the local name, this reads the cumulative score stat, and a skin unlocks only
		// when it is strictly greater than "unlockscore".
		Hashtable highestScoreStat = (Hashtable) statsDictionary[Stats.cumulativeScore.ToString()];
		int highest_score = int.Parse(highestScoreStat["value"].ToString());
		
		foreach (Hashtable skin in SkinSelector.Skins) {
			string id = (string) skin["id"];
			
			SkinUnlockableType unlock_type = (SkinUnlockableType) Enum.Parse(typeof(SkinUnlockableType), (string) skin["unlockable"]);
			
			bool has_unlocked = arrUnlocked.Contains(id);
			
			if (!has_unlocked) {
				// not there yet
				
				switch (unlock_type) {
					case SkinUnlockableType.Free:
						arrUnlocked.Add(id);
					
						// Unlock Achievement
						StatsManager.unlockThemeAchievement(id);
					break;
						
					case SkinUnlockableType.Score:
					case SkinUnlockableType.ScoreOrIAP:
						// Get required score to unlock
						int threshold_score = int.Parse((string) skin["unlockscore"]);
						if (highest_score > threshold_score) {
							// Unlock skin
							arrUnlocked.Add(id);
							
							// Unlock Achievement
							StatsManager.unlockThemeAchievement(id);
						}/*if*/
						
						// A ScoreOrIAP skin that both passes the score check and is purchased is
						// added twice in one pass.
						if (unlock_type == SkinUnlockableType.ScoreOrIAP && arrPurchased.Contains(id)) {
							// Unlock skin
							arrUnlocked.Add(id);
							
							// Unlock Achievement
							StatsManager.unlockThemeAchievement(id);
						}/*if*/
					break;
						
					case SkinUnlockableType.IAP:
						// check in purchases
						if (arrPurchased.Contains(id)) {
							// Unlock skin
							arrUnlocked.Add(id);
							
							// Unlock Achievement
							StatsManager.unlockThemeAchievement(id);
						}/*if*/
					break;/*iap*/
				}/*switch*/
			}/*if not has_unlocked*/
			
			// Saved on every loop turn; the setter clears the cache but arrUnlocked keeps being
			// filled and is saved again next turn.
			unlockedThemes = arrUnlocked;
			
		}/*foreach skin*/
	}/*UpdateUnlockedThemes*/
	
	// Temporary fix
	private static string PrefsResetStatOneTimePerformed = "prefsResetStatOneTimePerformed";
	public static void ResetStatOneTimeTo(Stats stat, object value) {
		// The flag is set only when a matching stat is found, so with no match the reset is tried
		// again on later calls.
		if (!PlayerPrefs.HasKey(PrefsResetStatOneTimePerformed)) {
			ArrayList list = localStats;
			
			foreach (Hashtable item in list) {
				string id = (string) item["id"];
				
				if (id.Equals(stat.ToString())) {
					// set the value
					item["value"] = value;
					localStats = list;
					
					PlayerPrefs.SetInt(PrefsResetStatOneTimePerformed, 1);
					
					Debugger.Log(stat.ToString() + " set to " + value.ToString());
					break;
				}/*if*/
			}/*foreach*/
		}/*if*/
	
	}/*ResetStatOneTimeTo*/
	
	public static ArrayList NewTagsAvailable = new ArrayList();
	public static void updateUnlockedTags() {
		
		NewTagsAvailable = new ArrayList();
		
		ArrayList list = localTags;
		Hashtable stats = statsDictionary;
		
		foreach(Hashtable tag in list) {
			// Get Tag information 
			bool isUnlocked = int.Parse(tag["unlocked"].ToString()) == 1 ? true : false;
			bool isChecked = int.Parse(tag["checked"].ToString()) == 1 ? true : false;
			
			// Tags already unlocked and already checked are skipped; the rest are tested against
			// their stat.
			if (!isUnlocked || !isChecked) {
				string statid = tag["statid"].ToString();
				Hashtable stat = (Hashtable) statsDictionary[statid];
				StatOperation comparator = (StatOperation) Enum.Parse(typeof(StatOperation), tag["comparator"].ToString());
				int statvalue = int.Parse(stat["value"].ToString());
				int trigger = int.Parse(tag["trigger"].ToString());

				if (!isUnlocked) {
					switch(comparator) {
						case StatOperation.greaterorequal:
							if (statvalue >= trigger) {
								isUnlocked = true;
								tag["unlocked"] = 1;
							}
							break;
						case StatOperation.minororequal:
							// Requiring statvalue above 0 keeps a stat never recorded, still 0,
							// from meeting an "at most" trigger.
							if (statvalue > 0 && statvalue <= trigger) {
								isUnlocked = true;
								tag["unlocked"] = 1;
							}
							break;
					}
				}
				
				// Newly or previously unlocked tags the player hasn't checked yet are listed for
				// display.
				if (isUnlocked && !isChecked) {
					NewTagsAvailable.Add(tag["name"].ToString());
				}/*if*/
			}/*if not unlocked or checked*/
		}/*foreach*/
		
		localTags = list;
		
		foreach(string name in NewTagsAvailable) {
			Debugger.Log("new tag available: " + name);
		}/*foreach*/
	}/*updateUnlockedTags*/
	
	public static string TimeStamp() {
		return DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
	}/*TimeStamp*/
	
	public static string formatScore(int value) {
		// Groups digits with separators, e.g. 1234567 becomes "1,234,567" under a comma culture;
		// values under 100 are zero-padded to three digits, so 5 becomes "005".
		return string.Format("{0:0,0,0}", value);
	}/*formatScore*/

	// Returns a size for the current camera according to the device resolution
	public static float FOVForCamera() {
		int width = Screen.width;
		int height = Screen.height;
		
		float aspect = (float)width / height;
		
		Debug.Log("Aspect ratio: " + aspect);
		
		if (width <= 480) {
			return 67;
		}else if (width > 480 && width <= 800) {
			return 61.8f;
		} else if (width > 800 && width <= 854) {
			return 58.5f;
		} else if (width > 854 && width <= 1024) {
			
			if (aspect <= 1.7f) {
				// 3:2
				return 60.6f;
			}/*if*/
			
			// 16:9
			return 58f;
			
		} else if (width > 1024 && width <= 1200) {
			if (aspect <= 1.7f) {
				// 5:3
				return 62f;
			}/*if*/
			
			// 16:9
			return 60f;
		} else if (width > 1200 && width <= 1280) {
			// 3:2, 16:9
			return 60f;
		} else if (width > 1280) {
			// 5:3, 16:9
			// 1920x1080
			return 58f;
		}/*if*/
		
		// Reached only if no band matches, since the bands above cover every width.
		return 61.8f;
	}/*FOVForCamera*/
	
	public static GUIStyle style_whiteCentered() {
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleCenter;
		return style;
	}
	
	public static GUIStyle style_whiteRight() {
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleRight;
		return style;
	}
	
	public static GUIStyle style_whiteNormal() {
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		return style;
	}
	
	public static GUIStyle style_blackNormal() {
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.black;
		return style;
	}
	
	public static GUIStyle style_blackRight() {
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.black;
		style.alignment = TextAnchor.MiddleRight;
		return style;
	}
	
	public static GUIStyle style_blackCentered() {
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.black;
		style.alignment = TextAnchor.MiddleCenter;
		return style;
	}
	
	public static Color RGBtoColor(int r, int g, int b) {
		// Each channel from 0..255 to 0..1.
		return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
	}/*RGBtoColor*/
	
	public static Hashtable HashWithKeyVal(ArrayList[] args) {
		Hashtable ret = new Hashtable();
		foreach(ArrayList item in args) {
			// Each ArrayList is a key/value pair: element 0 is the key, element 1 the value; a
			// repeated key makes Add throw.
			ret.Add(item[0], item[1]);
		}/*foreach*/
		
		return ret;
	}/*HashWithKeyVal*/

}

public class ScoreComparerDesc : IComparer {
	public ScoreComparerDesc() {
	}
	
	/// <summary>
	/// Sorts highest score first; scores are parsed from their string form, so an entry must hold a
	/// parseable integer.
	/// </summary>
	public int Compare(System.Object x, System.Object y) {
		Hashtable xHash = (Hashtable) x; 
		Hashtable yHash = (Hashtable) y;
		
		int xVal = int.Parse(xHash["score"].ToString());
		int yVal = int.Parse(yHash["score"].ToString());
		
		if (xVal == yVal) {
			return 0;
		}/*if same*/
		
		if (xVal > yVal) {
			return -1;
		}/*if descending*/
		
		return 1;
	}/*Compare*/
}/*ScoreComparerDesc*/

public class ScoreComparerAsc : IComparer {
	public ScoreComparerAsc() {
	}
	
	public int Compare(System.Object x, System.Object y) {
		Hashtable xHash = (Hashtable) x; 
		Hashtable yHash = (Hashtable) y;
		
		int xVal = int.Parse(xHash["score"].ToString());
		int yVal = int.Parse(yHash["score"].ToString());
		
		if (xVal == yVal) {
			return 0;
		}/*if same*/
		
		if (xVal > yVal) {
			return 1;
		}/*if ascending*/
		
		return -1;
	}/*Compare*/
}/*ScoreComparerAsc*/

public class StatsOrderComparer : IComparer {
	public StatsOrderComparer() {
	}
	
	public int Compare(System.Object x, System.Object y) {
		Hashtable xHash = (Hashtable) x; 
		Hashtable yHash = (Hashtable) y;
		
		int xVal = int.Parse(xHash["order"].ToString());
		int yVal = int.Parse(yHash["order"].ToString());
		
		if (xVal == yVal) {
			return 0;
		}/*if same*/
		
		if (xVal > yVal) {
			return 1;
		}/*if ascending*/
		
		return -1;
	}/*Compare*/
}/*StatsOrderComparer*/
