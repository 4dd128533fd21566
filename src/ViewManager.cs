/*
 * Lazily created singleton that switches Unity scenes by name. Every Load method goes through
 * load, which first reports the scene name to the native bridge. When a SoundManager exists and
 * music is on, load waits for the music fade-out before calling Application.LoadLevel; otherwise
 * it loads at once.
 */
using UnityEngine;

class ViewManager {
	
	public const string MAIN_MENU		= "main_menu";
	public const string MAIN_VIEW		= "main";
	public const string HIGH_SCORE		= "high_score";
	public const string TUTORIAL		= "tutorial";
	public const string SKIN_SELECTOR	= "skin_selector";
	public const string SPLASH			= "splash";
	public const string EMPTY_VIEW		= "empty";
	
	private static ViewManager _instance;
	
	public static ViewManager getInstance () {
		if (_instance == null) {
			_instance = new ViewManager();
		}
		return _instance;
	}
	
	void load (string scene) {
		AndroidNativeInterface.OpenedSceneCall(scene);
		
		if (SoundManager.Instance != null && SoundManager.Instance.isMusicActive) {
			// The scene change is deferred to the fade's completion callback, so it happens about
			// 0.8 seconds later.
			SoundManager.Instance.musicFadeOut(delegate {
				Application.LoadLevel(scene);
			});
		}
		else {
			Application.LoadLevel(scene);
		}
	}
	
	public void LoadEmptyScene () {
		load(EMPTY_VIEW);
	}
	
	public void LoadMainMenu () {
		load(MAIN_MENU);
	}
	
	public void LoadHighScore () {
		load(HIGH_SCORE);
	}
	
	public void LoadTutorial () {
		load(TUTORIAL);
	}
	
	public void LoadMain () {
		load(MAIN_VIEW);
	}
	
	public void LoadSkinSelector () {
		load(SKIN_SELECTOR);
	}
	
	public void LoadSplash () {
		load(SPLASH);
	}

}
