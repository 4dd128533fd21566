/*
 * Shows the splash screen while startup work runs. Start repairs stored scores and stats, sets the
 * bundle id and device id (through JNI on a device), and requests the bee leaderboard when the
 * network is reachable. FixedUpdate adds elapsed time and polls loaderComplete. loaderComplete
 * opens the main menu once loading has finished and more than minSplashTime has passed.
 */
using UnityEngine;
using System;
using System.Collections;
 
public class Loader : BaseUI {
	private bool beesFinished = false;
	private bool admobKeywordsFinished = false;
	private Texture splash;
	private Texture splash2;
	private bool didFinishLoading = false;
	private float currentSplashTime = 0;
	private float minSplashTime = 4f;
	/// <summary>
	/// Number of splash images sharing minSplashTime; the second image shows after
	/// minSplashTime/numSplash, 2 seconds with these values.
	/// </summary>
	private int numSplash = 2;
	
	public Loader() {}
	
	public override void LoadTextures() {
		base.LoadTextures();
		
		splash = Resources.Load(uiAssetsPath + "/splash") as Texture;
		splash2 = Resources.Load(uiAssetsPath + "/pelmevel") as Texture;
	}
	
	public override void Awake() {
		Debugger.Log("Loader Awake");
		base.Awake();
		// Off a device this id stays; on a device Start replaces it with the value from the Java
		// side.
		Configuration.DeviceId = SystemInfo.deviceUniqueIdentifier;
	}
	
	
	// Use this for initialization
	void Start () {
		migrateScore();
		migrateLocalStats();
		updateStats();
		
		if (!Configuration.isDevice()) {
			Configuration.SetBundleID(BundleID.DebugBundleID);
			Debug.Log("Screen w: " + Screen.width + " - h: " + Screen.height);
		} 
		else
		{
			// AndroidJNI interface
			AndroidJNI.AttachCurrentThread();
			// Both lookups are static Java methods that take no arguments and return a String, as
			// the signature ()Ljava/lang/String; states.
			IntPtr targetPlatformClass  = AndroidJNI.FindClass("com/prilefen/Pigrush/TargetPlatform");
	 		IntPtr getPackageNameMethod = AndroidJNI.GetStaticMethodID ( targetPlatformClass, "getPackageName", "()Ljava/lang/String;" ); 
			jvalue[] packageNameArgs = new jvalue[0];
			string bundleID = AndroidJNI.CallStaticStringMethod( targetPlatformClass, getPackageNameMethod, packageNameArgs );
			Configuration.SetBundleID( bundleID );	
			
			IntPtr getDeviceIdMethod = AndroidJNI.GetStaticMethodID ( targetPlatformClass, "getDeviceId", "()Ljava/lang/String;" );
			jvalue[] deviceIdArgs = new jvalue[0];
			Configuration.DeviceId = AndroidJNI.CallStaticStringMethod( targetPlatformClass, getDeviceIdMethod, deviceIdArgs );
			
			TapJoy.getInstance().init();
			HeyzapLib.load();
			AndroidNativeInterface.CreateAdCall();
		}
		
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			Debugger.Log("Network ok, start cascade sequence");
			
			requestSequence();
		}
		else { // network not reachable
			Debugger.Log("Network not reachable");
			// Without a network the bees step is skipped, so only the splash time delays the menu.
			didFinishLoading = true;
			loaderComplete();
		}
		
		if(Configuration.BundleID == BundleID.Amazon) {
			// The key's presence marks the award as given; its stored value is never read.
			if(!PlayerPrefs.HasKey("Award10FreeLivesOneTime")) {
				PlayerPrefs.SetString("Award10FreeLivesOneTime","si");
				TapJoy.getInstance().heartsAward(10);
			}
		}
	}
	
	public void Update () {
	}
	
	public void FixedUpdate() {
		currentSplashTime += Time.fixedDeltaTime;
		loaderComplete();
	}
	
	private void requestSequence() {
		metricsStartAp();
	}
	
	void metricsStartAp() {
		beesRequest();
	}
	
	private void beesRequest() {
		BeesManager.LoadBees(
			delegate(ArrayList result) {
				// Both callbacks set didFinishLoading, so a failed request still reaches the menu.
				// In that case Bees is not set here, and BeesManagerNormal uses local scores while
				// Bees is null.
				BeesManager.setBees(result);
				didFinishLoading = true;
				loaderComplete();
			},
			delegate(string error) {
				didFinishLoading = true;
				loaderComplete();
				Debugger.Log("Bees failed");
			});
	}
	
	void loaderComplete() {
		// If the bees arrive at 1 s, the menu opens on the first fixed step after 4 s; if they
		// arrive at 6 s, it opens at once.
		if(didFinishLoading && currentSplashTime > minSplashTime) {
			Debug.Log(currentSplashTime);
			ViewManager.getInstance().LoadMainMenu();
		}
	}
	
	public override void OnGUI() {
		GUI.skin = guiSkin;
		Texture to_draw = splash;
		if (currentSplashTime > minSplashTime/numSplash) {
			to_draw = splash2;
		}
		GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), to_draw, ScaleMode.ScaleAndCrop);

		base.OnGUI();
	}
	
	public virtual void OnApplicationFocus(bool focus) {
	}
	

	
	/////////////////////Migrate:)
	private void migrateScore() {
		// An empty score list is filled from the default first scores.
		if(Configuration.localScores.Count == 0){
			Configuration.localScores = Configuration.firstLocalScore;
		}
	}
	private void migrateLocalStats() {
		if(Configuration.localStats.Count == 0){
			Configuration.localStats = Configuration.statsTemplate;
		}
	}
	private void updateStats() {
		// This runs after migrateLocalStats, so an empty store has already become the template.
		ArrayList oldStats = Configuration.localStats;
		ArrayList newStats = Configuration.statsTemplate;
		
		ArrayList finalStats = new ArrayList();
		
		int countNewStats = newStats.Count;
		// Rebuilds the stats in template order. A template id with a saved entry of the same id
		// takes the saved value, and saved ids missing from the template are dropped. With saved a
		// and c and template a and b, the result is a with its saved value and b with its template
		// value.
		for(int i=0; i<countNewStats; i++){
			Hashtable newStat = (Hashtable)newStats[i];
			string newStatId = (string)newStat["id"];
			
			foreach(Hashtable oldStat in oldStats){
				string oldStatId = (string)oldStat["id"];
				if(newStatId == oldStatId){
					newStat["value"] = oldStat["value"];
				}
			}
			finalStats.Add(newStat);
		}
		Configuration.localStats = finalStats;
		
	}
	/////////////////////////////
	
};
