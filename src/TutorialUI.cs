/*
 * Shows a looping slideshow of eight instruction images, moving to the next every two seconds. It
 * also offers a toggle saved to PlayerPrefs and a play button that loads the main view.
 */
using UnityEngine;

public class TutorialUI : BaseUI {
	
	internal	Texture 		bt_play_small;
	internal	Texture			bg_instructions;
	
	private	int				numScreens			= 8;
	private bool			needsToChange		= true;
	private	int				currentScreen		= 0;
	private	float			holdTime			= 2.0f;
	private float			changeTime; 
	
	/// <summary>
	/// The toggle starts unchecked on every load, whatever preference was saved earlier.
	/// </summary>
	private bool 			instructionsToggle; 
	
	public override void LoadTextures () {
		base.LoadTextures();
		bt_play_small = (Texture) Resources.Load(uiAssetsPath + "/bt_play_small");
	}
	
	void Start () {
		AndroidNativeInterface.HideAdCall();
	}

	/// <summary>
	/// currentScreen starts at 0, so the first image is bg_instructions01. After 8 it wraps to 1,
	/// cycling through 01 to 08.
	/// </summary>
	private Texture2D getNextTexture () {
		currentScreen++;
		if (currentScreen > numScreens)
			currentScreen = 1;	
		
		return (Texture2D) Resources.Load(uiAssetsPath + "/bg_instructions0" + currentScreen);
	}
	
    public override void OnGUI () {
		GUI.skin = guiSkin;			
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.ScaleAndCrop);		
                
        BeginUIResizing();
		
		// process
		if (needsToChange) {
			needsToChange = false;
			bg_instructions = null;
			bg_instructions = getNextTexture();
			// Dropping the old reference before unloading lets Unity free the previous slide's
			// texture.
			Resources.UnloadUnusedAssets();	
			changeTime = Time.time + holdTime;
		}

	
		// changeTime is the moment the slide loaded plus holdTime, so each image stays about two
		// seconds.
		if (Time.time > changeTime) {
			needsToChange = true;
		}
		
		GUI.Box(new Rect(0, 0, 480, 320), bg_instructions);       	
		
		// FE SETTINGS
		instructionsToggle = GUI.Toggle(new Rect(137, 246, 200, 20), instructionsToggle, "Don't show this again");
		
		
		if (GUI.Button( new Rect( 365, 250, 115, 70), bt_play_small )) {
			disableUI();
			showLoading();		
			
			UIClickForcedLater (delegate {
				ViewManager.getInstance().LoadMain();
			});
		}	
		
		
		if (GUI.changed) {
			if (instructionsToggle) {
				// Checking the toggle stores 0 under PrefsShowInstructions, and unchecking it
				// stores 1.
				PlayerPrefs.SetInt(Configuration.PrefsShowInstructions, 0);
			} else {
				PlayerPrefs.SetInt(Configuration.PrefsShowInstructions, 1);
			}
		}
		
		EndUIResizing();
		
        base.OnGUI();
    }	
    
}
