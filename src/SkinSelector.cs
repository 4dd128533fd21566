/*
 * Runs a carousel screen for choosing a game skin. Skin definitions come from a JSON asset into a
 * static list. Three page objects show the previous, current and next cover, and Next/Back animate
 * them with iTween before render() reloads covers, text, lock state, music and level decoration
 * for the new index. Lock state comes from the unlocked-theme list and the cumulative score.
 * Locked IAP skins start a native purchase, and the purchase handlers update purchased themes and
 * re-render. isChanging blocks further navigation and hides the other controls while a page change
 * runs.
 */
using System;
using System.Collections;
using UnityEngine;


public class SkinSelector : BaseUI {
	
	/// <summary>
	/// Button and overlay textures filled by LoadTextures; txtPurchasing replaces loadingTexture
	/// while a purchase waits, and txrLoading is put back when a purchase flow ends.
	/// </summary>
	internal Texture txrBtBack;
	internal Texture txrbtNext;
	internal Texture txrLock;
	internal Texture txrBtMenu;
	internal Texture txrBtBack2;
	internal Texture txrBtPlay;
	internal Texture txrBtBuy;
	internal Texture txtBtUnlockNow;
	internal Texture txtPurchasing;
	internal Texture txrLoading;
	
	/// <summary>
	/// Runs the base loader first, then loads each texture under uiAssetsPath; Resources.Load
	/// returns null for a missing asset, leaving that field null.
	/// </summary>
	public override void LoadTextures() {
		base.LoadTextures();
        txrBtBack = (Texture)Resources.Load(uiAssetsPath + "/skinSelectorButtonBack");
		txrbtNext = (Texture)Resources.Load(uiAssetsPath + "/skinSelectorButtonNext");
		txrLock = (Texture)Resources.Load(uiAssetsPath + "/skinSelectorLock");
		
		txrBtMenu = (Texture)Resources.Load(uiAssetsPath + "/bt_menu_small");
		txrBtBack2 = (Texture)Resources.Load(uiAssetsPath + "/bt_back");
		
		txrBtPlay = (Texture)Resources.Load(uiAssetsPath + "/skinSelectorButtonPlay");
		txrBtBuy = (Texture)Resources.Load(uiAssetsPath + "/skinSelectorButtonBuy");
		txtBtUnlockNow = (Texture)Resources.Load(uiAssetsPath + "/skinSelectorButtonUnlockNow");
		
		txtPurchasing = (Texture)Resources.Load(uiAssetsPath + "/purchasing_txtr");
		txrLoading = (Texture)Resources.Load(uiAssetsPath + "/bt_loading");
	}
	
	// Background page materials
	public Shader shader;
	
	/// <summary>
	/// p1, p2 and p3 show the previous, current and next cover; each gets its own material built
	/// from shader in init.
	/// </summary>
	public GameObject p1;
	public GameObject p2;
	public GameObject p3;
	private Material mat1;
	private Material mat2;
	private Material mat3;
	/// <summary>
	/// Rest positions: the back page sits one Screen.width to the left, the current page at the
	/// centre with z -1, and the next page one Screen.width to the right.
	/// </summary>
	private Vector3 backPagePosition = new Vector3(-Screen.width, 0, 0);
	private Vector3 currentPagePosition = new Vector3(0, 0, -1);
	private Vector3 nextPagePosition = new Vector3(Screen.width, 0 , 0);
	/// <summary>
	/// During a move the entering page gets infrontZ and the leaving page gets behindZ, which keeps
	/// its default 0.
	/// </summary>
	private float infrontZ = -1;
	/// <summary>
	/// The completion callback is always attached to the animTime (0.8 s) tween, so the
	/// animTimeShorter (0.5 s) tween has finished before positions are reset.
	/// </summary>
	private static float animTime = 0.8f;
	private static float animTimeShorter = 0.5f;
	
	/// <summary>
	/// Each entry is a Hashtable read by key: name, description, folder, id, inappid, unlockable,
	/// unlockscore, music and decoration.
	/// </summary>
	public static ArrayList _Skins;
	
	private int currentPageIndex;
	private int pagesNum;
	
	private float behindZ;
	
	private bool isChanging = false;
	private bool didFinishAnimation = false;
	private bool isLocked;
	private int cummulativeScore;
	private string infoText;
	private string nameText;
	private string scoreUnlockText;
	private SkinUnlockableType unlockType;
	
	private string themeId;
	private string IAPId;
	
	private GUIStyle textStyleBig;
	private GUIStyle textStyleMediumRight;
	private GUIStyle textStyleSmallRight;
	private GUIStyle infoTextStyle;
	private GUIStyle nameTextStyle;
	private GUIStyle lockPointsLeftStyle;
	
	/// <summary>
	/// Loads the list lazily on first access; Start also calls LoadThemes directly, which replaces
	/// the list.
	/// </summary>
	public static ArrayList Skins {
		get {
            if (_Skins == null)
            {
                LoadThemes();                
            }
            return _Skins;
		}
	}
	
	/// <summary>
	/// Reads the "Data/skins" asset, throws if it is missing, decodes the JSON and keeps its
	/// "skins" array, then logs each entry.
	/// </summary>
	private static void LoadThemes () {
        
        TextAsset jsonFile = AssetManager.LoadAsset("Data/skins");
        if (jsonFile == null)
        {
            throw new System.Exception("Json String is null.");
        }

        Hashtable json = (Hashtable)JSON.JsonDecode (jsonFile.text);
        
        _Skins = (ArrayList)json["skins"];
        
        foreach (Hashtable h in Skins){
            Debugger.Log("name: "+h["name"] + " - " + h["description"]);
        }		
	}
	
	
	// Use this for initialization
	void Start () { 

		Camera.main.orthographicSize = orthoSize(Configuration.NativeResolution) + 20;
		
		LoadThemes();
		
		// Refreshes Configuration.unlockedThemes, which isThemeUnlocked reads inside render.
		Configuration.UpdateUnlockedThemes();
		
		// init must run before render: render assigns textures to the materials created in init,
		// and lockedByScore compares against the score init loads.
		init();
		render();
		AndroidNativeInterface.ShowAdCall();
	}
	
	void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
        	disableUI();
			showLoading();
			Debugger.Log("Loading main menu");
            ViewManager.getInstance().LoadMainMenu();
		}
	}
	
	/// <summary>
	/// Next and Back stay drawn during an animation; goNext and goBack ignore presses while
	/// isChanging is set. All other controls appear only when no page change is running.
	/// </summary>
	public override void OnGUI() {
		GUI.skin = guiSkin;
		
		BeginUIResizing();
		// Pages navigation		
	    if(GUI.Button(new Rect(367, 265, 62, 33), txrbtNext)) {
			UIClickManaged(delegate{ goNext(); });
		}
	    
		if(GUI.Button(new Rect(63, 265, 62, 33), txrBtBack)) {
			UIClickManaged(delegate{ goBack(); });
		}
		
		if(!isChanging) {

            if(GUI.Button(new Rect(25, 55, 81, 42), txrBtMenu)) {

            	disableUI();
            	showLoading();
				UIClickForcedLater(delegate() { ViewManager.getInstance().LoadMainMenu(); });
            }
			
			GUI.Label(new Rect(10, 125, 110, 50), "Total points:", textStyleSmallRight);
			GUI.Label(new Rect(10, 142, 110, 50), cummulativeScore.ToString(), textStyleMediumRight);
			
			//Lock and IAP buying btn
		    if(isLocked) {

				Texture actionBt = null;
		    	
		    	// IAP skins show the lock and the Buy button. Score and ScoreOrIAP skins show the
		    	// lock, a points-left label rotated 20 degrees around the screen centre, and
		    	// Unlock Now.
		    	if(unlockType == SkinUnlockableType.IAP ) { // only IAP
					GUI.Box(new Rect(310, 5, 126, 114), txrLock);
					actionBt = txrBtBuy;
		    	} else if(unlockType == SkinUnlockableType.Score || unlockType == SkinUnlockableType.ScoreOrIAP) { // score or IAP
					GUI.Box(new Rect(310, 5, 126, 114), txrLock);

					// Saves the GUI matrix and restores it after the label so the rotation affects
					// only that label.
					Matrix4x4 originalMatrix = GUI.matrix;
					GUIUtility.RotateAroundPivot(20, new Vector2(Screen.width/2, Screen.height/2));
					GUI.Label(new Rect(284, 25, 64, 60), scoreUnlockText, lockPointsLeftStyle);
					GUI.matrix = originalMatrix;
					actionBt = txtBtUnlockNow;
				}
				
				// For Score skins the && short-circuits, so no action button is drawn; those
				// unlock only by points.
				if(unlockType != SkinUnlockableType.Score && GUI.Button(new Rect(138, 260, 222, 42), actionBt)) {
					UIClickManaged (delegate { 
						Debugger.Log("buy"); 
						// A purchase starts only when the skin has a non-empty inappid, and the
						// native call is made only on a device.
						if (IAPId != string.Empty) {
							disableUI();
							showLoading();
							
							if(Configuration.isDevice()) {
								AndroidNativeInterface.PurchaseItemCall(IAPId);
							}
						}
					});
				}

			} else {
				 if(GUI.Button(new Rect(138, 260, 222, 42), txrBtPlay)) {
					UIClickManaged (delegate { 
						playAction();
					});
				}
				// An untextured button over the cover area, so tapping the cover also starts play.
				if(GUI.Button(new Rect(140, 50, 210, 200), string.Empty)) {
					UIClickManaged (delegate { 
						playAction();
					});
				}

			}
			// info
		    GUI.Label(new Rect(353, 113, 122, 40), nameText, nameTextStyle);
			GUI.Label(new Rect(358, 138, 122, 145), infoText, infoTextStyle);
		}
		
		EndUIResizing();
		
		base.OnGUI();
	}
	
	/// <summary>
	/// Frees unused assets before switching scenes. The tutorial loads while the
	/// PrefsShowInstructions pref is 1, which is also the default when it is unset. The analytics
	/// event treats the page index as a PigrushMode value, the same mapping init uses in reverse.
	/// </summary>
	private void playAction() {
		disableUI();
		showLoading();
		
		Resources.UnloadUnusedAssets();
		
		if(PlayerPrefs.GetInt(Configuration.PrefsShowInstructions, 1) == 1) {
			ViewManager.getInstance().LoadTutorial();
		} else {
			ViewManager.getInstance().LoadMain();
		}
		
		AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_PRESS((PigrushMode)currentPageIndex));
	}
	
	public override void OnDisable () {
		base.OnDisable();
	}
	
	private void init () {
		// The carousel starts on the page whose index equals the current GameMode's integer value.
		currentPageIndex = (int)GameManager.GameMode;
		pagesNum = Skins.Count;
		
		mat1 = new Material(shader);
		mat2 = new Material(shader);
		mat3 = new Material(shader);
		
		textStyleBig = Configuration.style_whiteNormal();
		textStyleBig.font = fontBig;
		textStyleMediumRight = Configuration.style_whiteRight();
		textStyleMediumRight.font = fontMedium;
		textStyleSmallRight = Configuration.style_whiteRight();
		textStyleSmallRight.font = fontSmall;
		infoTextStyle = Configuration.style_whiteNormal();
		infoTextStyle.wordWrap = true;
		infoTextStyle.font = fontVerySmall;
		nameTextStyle = Configuration.style_whiteNormal();
		nameTextStyle.font = fontMedium;
		lockPointsLeftStyle = Configuration.style_whiteCentered();
		lockPointsLeftStyle.wordWrap = true;
		lockPointsLeftStyle.font = fontVerySmall;
		
		// Reads the cumulative score from the stats entry's "value" field; int.Parse throws if it
		// is not an integer.
		Hashtable t = (Hashtable)Configuration.statsDictionary[Stats.cumulativeScore.ToString()];
		cummulativeScore = int.Parse(t["value"].ToString());
		
		infoText = string.Empty;
	}
	
	/// <summary>
	/// Rebuilds everything for currentPageIndex. It loads each cover from
	/// Textures/&lt;folder&gt;/cover, copies name and description, and sets GameMode, lock state,
	/// music and LevelManager decoration values.
	/// </summary>
	private void render() {
		int nextIndex = getNextIndex();
		int backIndex = getBackIndex();
		
		// With 3 skins and currentPageIndex 0, the back page is index 2 and the next page is index
		// 1.
		Hashtable currentPage = (Hashtable)Skins[currentPageIndex];
		Hashtable nextPage = (Hashtable)Skins[nextIndex];
		Hashtable backPage = (Hashtable)Skins[backIndex];
		

		// Textures
		mat1.mainTexture = (Texture2D)Resources.Load("Textures/" + backPage["folder"] + "/cover", typeof(Texture2D));
		p1.renderer.material = mat1;
		mat2.mainTexture = (Texture2D)Resources.Load("Textures/" + currentPage["folder"] + "/cover", typeof(Texture2D));
		p2.renderer.material = mat2;
		mat3.mainTexture = (Texture2D)Resources.Load("Textures/" + nextPage["folder"] + "/cover", typeof(Texture2D));
		p3.renderer.material = mat3;
		
		infoText = (string)currentPage["description"];
		nameText = (string)currentPage["name"];
		IAPId = string.Empty;
		themeId = string.Empty;
		scoreUnlockText = string.Empty;
		IAPId = (string)currentPage["inappid"];
		themeId = (string)currentPage["id"];
		
		// GameMode
		GameManager.GameMode = (PigrushMode) Enum.Parse(typeof(PigrushMode), themeId);

		// Unlocking
		unlockType = (SkinUnlockableType)Enum.Parse(typeof(SkinUnlockableType), (string)currentPage["unlockable"]);
		// The unlocked-theme list decides first; score is checked only for score-based types that
		// are still locked there.
		isLocked = !isThemeUnlocked(themeId);
		switch (unlockType) {
			
			case SkinUnlockableType.Free:
			case SkinUnlockableType.IAP:
			break;
			
			case SkinUnlockableType.Score:
			case SkinUnlockableType.ScoreOrIAP:
				// Example: unlockscore 5000 with 3000 points gives "2000 points left". With
				// exactly 5000 points it stays locked, because the test is >=; 5001 unlocks it.
				if(isLocked) { // only in case the theme is locked try to see if it unlocked by score
	                int scoreUnlockValue = int.Parse((string)currentPage["unlockscore"]);
	                isLocked = lockedByScore(scoreUnlockValue);
	                if(isLocked) {
						int pointsLeft = scoreUnlockValue - cummulativeScore;
	                	scoreUnlockText = pointsLeft + " points left";
	                }
				}
			break;

			// Any other unlockable value stays locked.
			default:
				isLocked = true;
			break;
		}
		
		// Music
		string musicPath = "Music/" + (string)currentPage["music"];
		Debugger.Log("Music path: " + musicPath);
        SoundManager.Instance.playMusicResource(musicPath, true);
		
        // Decoration
        ArrayList decorationArray = (ArrayList)currentPage["decoration"];
        // Only the first decoration entry is used; it sets the static LevelManager values for the
        // next level.
        Hashtable decorationHash = (Hashtable)decorationArray[0];
        
        LevelManager.objectDensity = float.Parse((string)decorationHash["objectdensity"]);
        LevelManager.nBirds = int.Parse((string)decorationHash["birds"]);
        LevelManager.nClouds = int.Parse((string)decorationHash["clouds"]);
        
        // cut off
		p1.active = false;
		p3.active = false;
	}
	
	private bool lockedByScore(int score) {
		return (score >= cummulativeScore);
	}

	private void resetPositions () {		
		p1.transform.position = backPagePosition;
		p2.transform.position = currentPagePosition;
		p3.transform.position = nextPagePosition;
	}
	
	private int getNextIndex () {
		// Wraps around: with 4 skins, the page after index 3 is 0.
		return (currentPageIndex + 1 < pagesNum) ? currentPageIndex + 1 : 0;
	}
	
	private int getBackIndex () {
		// With 4 skins, the page before index 0 is 3.
		return (currentPageIndex - 1 >= 0) ? currentPageIndex - 1 : pagesNum - 1;
	}
	
	/// <summary>
	/// The current page slides left with easeInCubic while the next page springs to the centre. The
	/// index advances at once, so the render in the callback shows the new skin. The music fades
	/// out here, and render starts the new skin's track.
	/// </summary>
	private void goNext() {

		if(!isChanging) {
			
			isChanging = true;
			didFinishAnimation = false;
			
			p1.active = false;
			p2.active = true;
			p3.active = true;
			
			p2.transform.position = new Vector3(p2.transform.position.x, p2.transform.position.y, behindZ);
			p3.transform.position = new Vector3(p3.transform.position.x, p3.transform.position.y, infrontZ);
			
			// Stuff back to the back
			Hashtable animBack = new Hashtable() ;
			animBack.Add("time", animTimeShorter);
			animBack.Add("position", backPagePosition);
			animBack.Add("easetype", iTween.EaseType.easeInCubic);
			
			iTween.MoveTo(p2, animBack);

			// Next page moves to the center
			Hashtable animNext = new Hashtable() ;
			
			animNext.Add("time", animTime);
			animNext.Add("position", currentPagePosition);
			animNext.Add("easetype", iTween.EaseType.spring);
			
			animNext.Add("oncomplete", "onFinishAnimCallback");
			animNext.Add("oncompletetarget", this.gameObject);
	
			iTween.MoveTo(p3, animNext);	
			
			// change pages index
			currentPageIndex = getNextIndex();
			
			SoundManager.Instance.musicFadeOut(delegate {});
		}
	}
	
	/// <summary>
	/// Stops any remaining tweens and snaps all three pages to their rest positions. render then
	/// loads the new current cover onto p2 at the centre. isChanging is cleared only after that, so
	/// navigation resumes with a consistent layout.
	/// </summary>
	private void onFinishAnimCallback() {
		
		iTween.Stop(p1);
		iTween.Stop(p2);
		iTween.Stop(p3);
		resetPositions();
		
		render();

		isChanging = false;
		didFinishAnimation = true;
	}
	
	/// <summary>
	/// Mirrors goNext: the back page springs to the centre over 0.5 s while the current page moves
	/// right over 0.8 s and carries the callback.
	/// </summary>
	private void goBack() {
		if(!isChanging) {
			
			isChanging = true;
			didFinishAnimation = false;
			
			p1.active = true;
			p2.active = true;
			p3.active = false;
			
			p1.transform.position = new Vector3(p1.transform.position.x, p1.transform.position.y, infrontZ);
			p2.transform.position = new Vector3(p2.transform.position.x, p2.transform.position.y, behindZ);
			
			// Adavance front to the center
			Hashtable animNext = new Hashtable() ;
			animNext.Add("time", animTimeShorter);
			animNext.Add("position", currentPagePosition);
			animNext.Add("easetype", iTween.EaseType.spring);
			
			iTween.MoveTo(p1, animNext);
			
			// Advance back next page stuffz
			Hashtable animBack = new Hashtable() ;
			animBack.Add("time", animTime);
			animBack.Add("position", nextPagePosition);
			animBack.Add("easetype", iTween.EaseType.easeInCubic);
			
			animBack.Add("oncomplete", "onFinishAnimCallback");
			animBack.Add("oncompletetarget", this.gameObject);
	
			iTween.MoveTo(p2, animBack);			

            // change pages index
			currentPageIndex = getBackIndex();
			
			SoundManager.Instance.musicFadeOut(delegate {});
		}
	}
	
	/// <summary>
	/// Static check against Configuration.unlockedThemes; results follow the last
	/// UpdateUnlockedThemes call.
	/// </summary>
	public static bool isThemeUnlocked(string themeId) {
		return Configuration.unlockedThemes.Contains(themeId);
	}
	
	////////////////////////////////////
	//// HELPER METHODS ////////////////
	////////////////////////////////////
	
	private void resetLoadingTexture () {
		loadingTexture = txrLoading;
	}
	
	/// <summary>
	/// Linear search of the skin list for a matching inappid; returns an empty string when no entry
	/// matches.
	/// </summary>
	private string getThemeIdFromIAP (string iapid) {
        foreach (Hashtable h in Skins){
			string iap = (string)h["inappid"];
			if(iapid.Equals(iap)) {
				return (string)h["id"];				
			}
        }
		return string.Empty;
	}
	//////////////////////
	//// iOS CALLBACKS ///
	//////////////////////

	public void purchaseWaiting (string data) {
		// Shows the purchasing texture in the loading overlay while the store reports a pending
		// transaction.
		loadingTexture = txtPurchasing;
	}

	/// <summary>
	/// Maps the product id to a theme id and appends it to the purchased list. The list is assigned
	/// back through the Configuration property, then unlocked themes are recomputed. render then
	/// redraws the current page with its new lock state, and the UI is re-enabled.
	/// </summary>
	public void purchaseSucess (string data) {
		Debugger.Log ("purchase success with id: " + data);
		
		string themeId = getThemeIdFromIAP ((data));
		ArrayList purchased = Configuration.purchasedThemes;
		purchased.Add(themeId);
		Configuration.purchasedThemes = purchased;

		Configuration.UpdateUnlockedThemes();

		_showLoading = false;
		resetLoadingTexture();
		enableUI();
		render();
	}

	/// <summary>
	/// Hides the loading overlay, restores its texture and shows the store's message through
	/// showAlert.
	/// </summary>
	public void purchaseFail (string message) {
		Debugger.Log ("purchase fail with msg: " + message);
		_showLoading = false;
		resetLoadingTexture ();
		showAlert (message);
	}
	
	/// <summary>
	/// Cancelling clears the loading overlay and re-enables the UI without changing any unlock
	/// state.
	/// </summary>
	public void userCancel (string msg) {
		Debugger.Log ("user cancel transaction");
		_showLoading = false;
		resetLoadingTexture ();
		enableUI();
	}
}
