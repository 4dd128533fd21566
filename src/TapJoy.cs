/*
 * Keeps the game's hearts balance in encrypted PlayerPrefs and reconciles it with a remote points
 * account reached through Android Java calls. One shared instance is set up by init, which enables
 * it only for the GooglePlay bundle and obtains the Java connect object that later calls go
 * through. Spends and awards are first stored as pending counts. syncHearts sends at most one
 * request and raises a query flag for it. handlePolling, called every frame, checks those flags
 * every tenth frame, stores the server total and clears only what was sent. checkPlayAgainAction
 * also counts consecutive days played and reports the second, third and fourth day as actions.
 */
using UnityEngine;
using System;

public class TapJoy{

	/// <summary>
	/// Passed with the secret to requestTapjoyConnect in init; both are public and static, so they
	/// can be set before init runs.
	/// </summary>
	public static string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
	public static string TAPJOY_SECRET = "YOUR_TAPJOY_SECRET_KEY";

	/// <summary>
	/// The three hearts keys hold encrypted integer strings, the featured-app key holds 0 or 1, and
	/// the date key holds a short date string.
	/// </summary>
	static string PREFS_TOTAL_HEARTS = "prefsTotalHearts";
	static string PREFS_SPENT_HEARTS = "prefsSpentHearts";
	static string PREFS_AWARDED_HEARTS = "prefsAwardedHearts";
	static string PREFS_CAN_SHOW_FEATURED_APP = "prefsCanShowFeaturedApp";
	static string PREF_DATE_LAST_PLAYED = "prefsDateLastPlayed";
	static string PREF_DAYS_PLAYED_COUNT = "prefsDaysPlayedCount";

	static TapJoy _instance;
	/// <summary>
	/// Creates the instance on the first call and returns the same one after that; it does not call
	/// init, so callers must do that separately.
	/// </summary>
	public static TapJoy getInstance() {
		if (_instance == null) {
			_instance = new TapJoy();
		} return _instance;
	}

	public AndroidJavaClass tapjoyConnect;
	public AndroidJavaObject tapjoyConnectInstance;
	public AndroidJavaObject currentActivity;
	public TapJoyFeaturedAppObject featuredApp;

	/// <summary>
	/// Each query flag is raised when a request is sent and lowered by handlePolling on success or
	/// failure. While a spend or award flag is up, syncHearts sends no more of that kind.
	/// </summary>
	bool queryFeaturedApp;
	bool queryTapPoints;
	bool querySpendPoints;
	/// <summary>
	/// The amount actually sent, so a success removes only that much from the pending count, not
	/// spends made while the request was in flight.
	/// </summary>
	int sentSpentHearts;
	bool queryAwardPoints;
	int sentAwardedHearts;
	/// <summary>
	/// Hold the Java status flags read during the most recent polling pass.
	/// </summary>
	bool didReceiveFeaturedAppDataStatus;
	bool didReceiveFeaturedAppDataFailStatus;
	bool didReceiveGetTapPointsDataStatus;
	bool didReceiveGetTapPointsDataFailStatus;
	bool didReceiveSpendTapPointsDataStatus;
	bool didReceiveSpendTapPointsDataFailStatus;
	bool didReceiveAwardTapPointsDataStatus;
	bool didReceiveAwardTapPointsDataFailStatus;

	/// <summary>
	/// showOffers and getFeaturedApp call the Java object without checking this flag, so they need
	/// init to have enabled the instance; otherwise tapjoyConnectInstance is null.
	/// </summary>
	public bool isEnabled;

	public void init() {
		if (Configuration.BundleID == BundleID.GooglePlay) {
			isEnabled = true;
			// Attaches the calling thread to the Java VM before any Java call; quit detaches it
			// again.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass tapJoyLog = new AndroidJavaClass ("com.tapjoy.TapjoyLog");
			tapJoyLog.CallStatic ("enableLogging", true);
			AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			tapjoyConnect = new AndroidJavaClass ("com.tapjoy.TapjoyConnect");
			// The connect request runs first, and the instance fetched right after it is the
			// object every later Java call uses.
			tapjoyConnect.CallStatic ("requestTapjoyConnect", currentActivity, TAPJOY_APP_ID, TAPJOY_SECRET);
			tapjoyConnectInstance = tapjoyConnect.CallStatic<AndroidJavaObject> ("getTapjoyConnectInstance");
		} else {
			Debug.Log ("Tapjoy is disabled for this version");
		}
	}

	public void quit() {
		AndroidJNI.DetachCurrentThread();
	}

	public void showOffers() {
		tapjoyConnectInstance.Call("showOffers");
	}

	public OnTapJoyFeaturedAppObjectReceived onTapJoyFeaturedAppObjectReceived;
	/// <summary>
	/// Only the latest delegate is kept. handlePolling calls it once when data arrives, then clears
	/// it.
	/// </summary>
	public void getFeaturedApp(OnTapJoyFeaturedAppObjectReceived del) {
		onTapJoyFeaturedAppObjectReceived = del;
		tapjoyConnectInstance.Call ("getFeaturedApp");
		queryFeaturedApp = true;
	}

	public void syncHearts() {
		// Off the device nothing happens, so pending counts keep growing and totalHearts still
		// reflects them.
		if (Configuration.isDevice()) {
			if (isEnabled) {
				Debugger.Log ("tapjoy - syncing hearts");
				Debugger.Log ("tapjoy - spent: " + spentHearts);
				Debugger.Log ("tapjoy - awarded: " + awardedHearts);
				// Only one request is sent per call, and a pending spend always goes first.
				// Pending awards wait for a later sync, which the spend-success branch does not
				// trigger. While a spend or an award is on its way, later ones of that kind wait for
				// a later sync too.
				if (spentHearts > 0) {
					if (!querySpendPoints) {
						sentSpentHearts = spentHearts;
						tapjoyConnectInstance.Call ("spendTapPoints", sentSpentHearts);
						querySpendPoints = true;
					}
				} else if (awardedHearts > 0) {
					if (!queryAwardPoints) {
						sentAwardedHearts = awardedHearts;
						tapjoyConnectInstance.Call ("awardTapPoints", sentAwardedHearts);
						queryAwardPoints = true;
					}
				} else {
					// With nothing pending, it asks for the server total instead.
					queryHearts ();
				}
			} else {
				if (spentHearts > 0) {
					// The getter already folds pending spent and awarded amounts into the total,
					// so it is read before both pending counts are zeroed. Writing it back moves
					// that adjustment into the stored total. For example, stored 10 with 3 spent
					// gives 7, and 7 is stored with 0 spent.
					int temp = totalHearts;
					spentHearts = 0;
					awardedHearts = 0;
					totalHearts = temp;
				} else if (awardedHearts > 0) {
					// Spent is already zero on this branch. For example, stored 10 with 2 awarded
					// reads 12, and 12 is stored with 0 awarded.
					int temp = totalHearts;
					awardedHearts = 0;
					totalHearts = temp;
				}
			}
		}
	}

	public void queryHearts() {
		if (Configuration.isDevice() && isEnabled) {
			tapjoyConnectInstance.Call ("getTapPoints");
			queryTapPoints = true;
		}
	}

	/// <summary>
	/// Starts true, so the first read loads and decrypts the stored value. Setters raise it so the
	/// next read decrypts again.
	/// </summary>
	bool _totalHeartsChanged = true;
	int _totalHearts = 0;
	/// <summary>
	/// int.Parse throws if the stored string does not decrypt to an integer; a missing key reads as
	/// 0.
	/// </summary>
	public int totalHearts {
		get {
			if (_totalHeartsChanged) {
				_totalHeartsChanged = false;
				if (PlayerPrefs.HasKey (PREFS_TOTAL_HEARTS)) {
					string hearts = PlayerPrefs.GetString (PREFS_TOTAL_HEARTS);
					_totalHearts = int.Parse (Security.Decrypt (hearts, Configuration.EncryptionPassword, Configuration.EncryptionFlag));
				} else {
					_totalHearts = 0;
				}
			}
			// Pending amounts are applied on every read. For example, stored 10 with 2 awarded and
			// 3 spent reads 9.
			return _totalHearts + awardedHearts - spentHearts;
		} set {
			// The value is stored exactly as given. Assigning a value read from this getter
			// therefore bakes the pending counts into the stored total.
			string hearts = Security.Encrypt (value.ToString(), Configuration.EncryptionPassword, Configuration.EncryptionFlag);
			PlayerPrefs.SetString(PREFS_TOTAL_HEARTS, hearts);
			_totalHeartsChanged = true;
		}
	}

	int _spentHearts = 0;
	bool _spentHeartsChanged = true;
	/// <summary>
	/// Uses the same cached, encrypted scheme as totalHearts and holds spends not yet confirmed by
	/// the server.
	/// </summary>
	public int spentHearts {
		get {
			if (_spentHeartsChanged) {
				_spentHeartsChanged = false;
				if (PlayerPrefs.HasKey (PREFS_SPENT_HEARTS)) {
					string hearts = PlayerPrefs.GetString (PREFS_SPENT_HEARTS);
					_spentHearts = int.Parse(Security.Decrypt (hearts, Configuration.EncryptionPassword, Configuration.EncryptionFlag));
				} else {
					_spentHearts = 0;
				}
			}
			return _spentHearts;
		} set {
			string hearts = Security.Encrypt (value.ToString(), Configuration.EncryptionPassword, Configuration.EncryptionFlag);
			PlayerPrefs.SetString(PREFS_SPENT_HEARTS, hearts);
			_spentHeartsChanged = true;
		}
	}

	int _awardedHearts;
	bool _awardedHeartsChanged = true;
	/// <summary>
	/// Holds awards not yet confirmed by the server and uses the same caching as the spent count.
	/// </summary>
	public int awardedHearts {
		get {
			if (_awardedHeartsChanged) {
				_awardedHeartsChanged = false;
				if (PlayerPrefs.HasKey (PREFS_AWARDED_HEARTS)) {
					string hearts = PlayerPrefs.GetString (PREFS_AWARDED_HEARTS);
					_awardedHearts = int.Parse (Security.Decrypt (hearts, Configuration.EncryptionPassword, Configuration.EncryptionFlag));
				} else {
					_awardedHearts = 0;
				}
			}
			return _awardedHearts;
		}
		set {
			string hearts = Security.Encrypt (value.ToString(), Configuration.EncryptionPassword, Configuration.EncryptionFlag);
			PlayerPrefs.SetString(PREFS_AWARDED_HEARTS, hearts);
			_awardedHeartsChanged = true;
		}
	}

	/// <summary>
	/// The += reads and then writes through the property, so the new pending amount is encrypted
	/// and stored before the sync runs.
	/// </summary>
	public void heartsAward(int value) {
		awardedHearts += value;
		syncHearts ();
	}

	public void heartsSpend(int value) {
		spentHearts += value;
		syncHearts ();
	} 

	/// <summary>
	/// Compares against the total with pending amounts applied, and an equal amount counts as
	/// enough: total 5 with cost 5 returns true.
	/// </summary>
	public bool canSpendHearts(int heartsToSpend) {
		if (totalHearts >= heartsToSpend) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each kind of request is checked on its own in the same pass. If neither its success flag nor
	/// its failure flag is set, its query flag stays up and is checked again ten frames later.
	/// </summary>
	public void handlePolling() {
		if( Time.frameCount % 10 == 0 && isEnabled == true) {
			if (queryFeaturedApp) {
				didReceiveFeaturedAppDataStatus = tapjoyConnectInstance.Call<bool> ("didReceiveFeaturedAppData");
				didReceiveFeaturedAppDataFailStatus = tapjoyConnectInstance.Call<bool> ("didReceiveFeaturedAppDataFail");
				if (didReceiveFeaturedAppDataStatus) {
					Debugger.Log ("tapjoy - ---------- FEATURED APP ----------");
					// Public Java fields are read by name and copied, then the Java reference is
					// disposed.
					AndroidJavaObject androidFeaturedApp = tapjoyConnectInstance.Call<AndroidJavaObject> ("getFeaturedAppObject");
					featuredApp = new TapJoyFeaturedAppObject ();
					featuredApp.name = androidFeaturedApp.Get<string> ("name");
					featuredApp.amount = androidFeaturedApp.Get<int> ("amount");
					featuredApp.cost = androidFeaturedApp.Get<string> ("cost");
					featuredApp.description = androidFeaturedApp.Get<string> ("description");
					featuredApp.fullScreenAdURL = androidFeaturedApp.Get<string> ("fullScreenAdURL");
					featuredApp.iconURL = androidFeaturedApp.Get<string> ("iconURL");
					featuredApp.redirectURL = androidFeaturedApp.Get<string> ("redirectURL");
					featuredApp.maxTimesToDisplayThisApp = androidFeaturedApp.Get<int> ("maxTimesToDisplayThisApp");
					featuredApp.storeID = androidFeaturedApp.Get<string> ("storeID");
					Debugger.Log ("tapjoy - got: " + featuredApp.name);
					androidFeaturedApp.Dispose();
					// On failure the delegate is neither called nor cleared, so it stays until the
					// next getFeaturedApp replaces it.
					if (onTapJoyFeaturedAppObjectReceived != null) {
						onTapJoyFeaturedAppObjectReceived();
						onTapJoyFeaturedAppObjectReceived = null;
					} queryFeaturedApp = false;
				} else if (didReceiveFeaturedAppDataFailStatus) {
					Debugger.Log ("tapjoy - Get Featured App failed");
					queryFeaturedApp = false;
				}
			}

			if (queryTapPoints) {
				didReceiveGetTapPointsDataStatus = tapjoyConnectInstance.Call<bool> ("didReceiveGetTapPointsData");
				didReceiveGetTapPointsDataFailStatus = tapjoyConnectInstance.Call<bool> ("didReceiveGetTapPointsDataFail");
				if (didReceiveGetTapPointsDataStatus) {
					Debugger.Log ("tapjoy - didReceiveGetTapPointsData");
					int total = tapjoyConnectInstance.Call<int> ("getTapPointsTotal");
					Debugger.Log ("tapjoy - " + total + " received");
					// The server total replaces the stored total, and any pending counts are still
					// applied when it is read.
					totalHearts = total;
					queryTapPoints = false;
				} else if (didReceiveGetTapPointsDataFailStatus) {
					Debugger.Log ("tapjoy - Get Tap Points failed");
					queryTapPoints = false;
				}
			}

			if (querySpendPoints) {
				didReceiveSpendTapPointsDataStatus = tapjoyConnectInstance.Call<bool> ("didReceiveSpendTapPointsData");
				didReceiveSpendTapPointsDataFailStatus = tapjoyConnectInstance.Call<bool> ("didReceiveSpendTapPointsDataFail");
				if (didReceiveSpendTapPointsDataStatus) {
					Debugger.Log ("tapjoy - didReceiveSpendTapPointsData");
					querySpendPoints = false;
					// The spend that was sent is cleared before the server total is stored. The
					// getter subtracts spentHearts, so storing the total first would briefly count
					// the spend twice. Spends made after it was sent stay pending.
					spentHearts -= sentSpentHearts;
					totalHearts = tapjoyConnectInstance.Call<int> ("getTapPointsTotal");
				} else if (didReceiveSpendTapPointsDataFailStatus) {
					Debugger.Log ("tapjoy - Spend Points failed");
					querySpendPoints = false;
					// The pending spend is kept and a fresh total is requested, so the next
					// syncHearts sends the spend again.
					queryHearts();
				}
			}

			if (queryAwardPoints) {
				didReceiveAwardTapPointsDataStatus = tapjoyConnectInstance.Call<bool> ("didReceiveAwardTapPointsData");
				didReceiveAwardTapPointsDataFailStatus = tapjoyConnectInstance.Call<bool> ("didReceiveAwardTapPointsDataFail");
				if (didReceiveAwardTapPointsDataStatus) {
					Debugger.Log ("tapjoy: didReceiveAwardTapPointsData");
					queryAwardPoints = false;
					// As with spends, the award that was sent is cleared before the server total is
					// stored, so it is not added twice. Awards made after it was sent stay pending.
					awardedHearts -= sentAwardedHearts;
					totalHearts = tapjoyConnectInstance.Call<int> ("getTapPointsTotal");
				} else if (didReceiveAwardTapPointsDataFailStatus) {
					Debugger.Log ("tapjoy: Award Points failed");
					queryAwardPoints = false;
					// The pending award stays unchanged and is sent again by a later syncHearts.
					queryHearts();
				}
			}
		}
	}

	public bool canShowFeaturedApp {
		get {
			// A missing key reads as 0, which means false.
			if (PlayerPrefs.GetInt(PREFS_CAN_SHOW_FEATURED_APP, 0) == 0) return false;
			return true;
		}
		set {
			PlayerPrefs.SetInt(PREFS_CAN_SHOW_FEATURED_APP, value ? 1 : 0);
		}
	}

	public void actionComplete(string actionId) {
		if (isEnabled) {
			// Does nothing when disabled, including when checkPlayAgainAction runs off the device.
			tapjoyConnectInstance.Call("actionComplete", actionId);
		}
	}

	/// <summary>
	/// On the first run today's date is stored, the next branch sees today and returns, and the
	/// count stays at its default of 1. On the next day the stored date equals yesterday and the
	/// count becomes 2. A gap of two or more days resets it to 1.
	/// </summary>
	public void checkPlayAgainAction() {
		if (isEnabled || !Configuration.isDevice()) {
			string lastPlayed = PlayerPrefs.GetString(PREF_DATE_LAST_PLAYED, string.Empty);
			DateTime lastDatePlayed;
			if (lastPlayed != string.Empty) {
				// The date is written with ToShortDateString and read back with DateTime.Parse, so
				// both follow the current culture's format.
				lastDatePlayed = DateTime.Parse (lastPlayed);
			} else {
				lastDatePlayed = DateTime.Today;
				PlayerPrefs.SetString(PREF_DATE_LAST_PLAYED, lastDatePlayed.ToShortDateString ());
			}
			
			DateTime yesterday = DateTime.Today.AddDays(-1);
			int totalDaysPlayed = PlayerPrefs.GetInt (PREF_DAYS_PLAYED_COUNT, 1);
			if (lastDatePlayed.Equals (yesterday)) {
				totalDaysPlayed++;
			} else if (!lastDatePlayed.Equals(DateTime.Today)) {
				totalDaysPlayed = 1;
			} else if (lastDatePlayed.Equals (DateTime.Today)) {
				UnityEngine.Debug.Log("already played today");
				
				return;
			} string newToday = DateTime.Today.ToShortDateString ();
			PlayerPrefs.SetString(PREF_DATE_LAST_PLAYED, newToday);
			PlayerPrefs.SetInt (PREF_DAYS_PLAYED_COUNT, totalDaysPlayed);
			UnityEngine.Debug.Log("days played: " + totalDaysPlayed);
			// Only counts 2, 3 and 4 are reported; from day five on, nothing is sent.
			if (totalDaysPlayed == 2) {
				Debug.Log ("action completed today -> " + newToday + " / days : " + totalDaysPlayed);
				actionComplete (TapjoyActions.PLAY_2ND_DAY);
			} else if (totalDaysPlayed == 3) {
				Debug.Log ("action completed today -> " + newToday + " / days : " + totalDaysPlayed);
				actionComplete (TapjoyActions.PLAY_3RD_DAY);
			} else if (totalDaysPlayed == 4) {
				Debug.Log ("action completed today -> " + newToday + " / days : " + totalDaysPlayed);
				actionComplete (TapjoyActions.PLAY_4TH_DAY);
			}
		}
	}

}

/// <summary>
/// Filled field by field in handlePolling from the Java featured-app object. String fields start
/// empty rather than null until then.
/// </summary>
public class TapJoyFeaturedAppObject {
	public string cost = string.Empty;
	public int amount;
	public string storeID = string.Empty;
	public string name = string.Empty;
	public string description = string.Empty;
	public string iconURL = string.Empty;
	public string redirectURL = string.Empty;
	public int maxTimesToDisplayThisApp;
	public string fullScreenAdURL = string.Empty;
}
