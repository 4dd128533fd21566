/*
 * Draws the main menu: play, high scores, feedback, sound toggle, a check-in button, a
 * hearts-store button, a flashing heart icon and a build label. Start finds the StoreUI on the
 * same GameObject and gives it callbacks, so the store reports closing, purchase start, success,
 * failure and free-heart clicks back to this class. While showHeartsStore is true, OnGUI skips the
 * menu. The back or menu key either closes the store or raises the quit prompt, and it is then
 * ignored for half a second.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUI : BaseUI
{	
	internal Texture bt_play,bt_sound,bt_sound_off,bt_hscore,bt_feedback,bt_achievements;
	internal Texture txr_singlePlayer, txr_multiplayer;
	
	internal Texture heyzap_button;
	internal Texture bt_get_hearts3;
	private Texture heart_icon;
	/// <summary>
	/// Time at which the heart icon next swaps frames.
	/// </summary>
	private float continue_heart_next_frame = 0;
	
	private bool modalMenu = false;
	
	/// <summary>
	/// While true, each menu pass draws the quit prompt.
	/// </summary>
	private bool quitMenu = false;
	
	public StoreUI storeUI;
	
	/// <summary>
	/// Set by openHeartsStore and cleared by closeStoreDelegate; it decides whether the menu is
	/// drawn.
	/// </summary>
	private bool showHeartsStore;
	
	public override void LoadTextures()
	{
		base.LoadTextures();
		bt_play = (Texture)Resources.Load(uiAssetsPath + "/bt_play");
		bt_sound = (Texture)Resources.Load(uiAssetsPath + "/bt_sound");
		bt_sound_off = (Texture)Resources.Load(uiAssetsPath + "/bt_sound_off");
		bt_hscore = (Texture)Resources.Load(uiAssetsPath + "/bt_hscore");
		bt_feedback = (Texture)Resources.Load(uiAssetsPath + "/bt_feedback");
		bt_achievements = (Texture)Resources.Load(uiAssetsPath + "/bt_achievements");
		
		txr_singlePlayer = (Texture)Resources.Load(uiAssetsPath + "/txr_bt_singleplayer");
		txr_multiplayer = (Texture)Resources.Load(uiAssetsPath + "/txr_bt_multiplayer");
		
		heyzap_button = (Texture)Resources.Load(uiAssetsPath + "/heyzap_button");
		
		bt_get_hearts3 = (Texture)Resources.Load(uiAssetsPath + "/bt_get_hearts3");
		// The animation starts on the first heart frame from the base class.
		heart_icon = icon_hearts_frame1;
		
		versionStyle = Configuration.style_whiteCentered();
		versionStyle.font = fontTiny;
	}
	
	private void Start()
	{
		AndroidNativeInterface.ShowAdCall();
		
		// StoreUI must sit on the same GameObject; the callbacks assigned next are its only way of
		// reporting back to this menu.
		storeUI = (StoreUI)GetComponent(typeof(StoreUI));
		storeUI.storeUICloseStoreDelegate = closeStoreDelegate;
		storeUI.storeUIWillPurchaseDelegate = storeWillPurchase;
		storeUI.storeUIPurchaseHeartSuccessDelegate = storePurchaseHeartSuccess;
		storeUI.storeUIPurchaseHeartFailedDelegate = storePurchaseHeartFailed;
		storeUI.storeUIEarnFreeHeartsClickDelegate = storeEarnFreeHearts;
		
		if (Configuration.isDevice())
		{
			TapJoy.getInstance().syncHearts();
		}
	}
	
	void playSinglePlayer()
	{
		// Disabling and loading run in one UIClickForcedLater call, and the skin-selector load
		// runs in a second call nested inside it.
		UIClickForcedLater(delegate()
		{
			disableUI();
			showLoading();			
			
			
			UIClickForcedLater(delegate()
			{
				ViewManager.getInstance().LoadSkinSelector();
			});
		});
	}
	
	private void FixedUpdate()
	{
		// GetKey stays true while the key is held. stopCheckingBackKey turns a hold into one
		// action until backKeyPressAfterAction clears it 0.5 s later.
		if(Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
		{
			if(!stopCheckingBackKey)
			{
				stopCheckingBackKey = true;
				
				if(showHeartsStore)
				{
					storeUI.closeHeartsStore();
				}
				else
				{
					quitMenu = true;
				}
			
				StartCoroutine(backKeyPressAfterAction());				
			}
		}
	}
	
	private IEnumerator backKeyPressAfterAction()
	{
		yield return new WaitForSeconds(0.5f);
		stopCheckingBackKey = false;
	}
	
	public override void OnGUI()
	{				
		GUI.skin = guiSkin;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.ScaleAndCrop);
		
		if(!showHeartsStore)
		{			
			renderMainMenu();
		}
		
		base.OnGUI();
	}
	
	GUIStyle versionStyle;
	
	public void renderMainMenu()
	{
		BeginUIResizing();

		// All button rects are in 480x320 design space, and the top row is shifted down by this
		// offset.
		int buttonsOffsetY = 40;
		
		if(quitMenu)
		{
			renderQuitMenu();
		}

		if(GUI.Button(new Rect(62, 15+buttonsOffsetY, 200, 122), bt_play))
		{
			UIClickManaged(delegate()
			{
				playSinglePlayer();
				AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_PLAY);
			});
		}
		
		if(GUI.Button(new Rect(263, 15+buttonsOffsetY, 158, 122), bt_hscore))
		{
			UIClickManaged(delegate()
			{
				disableUI();
				showLoading();
				
				UIClickForcedLater(delegate()
				{
					ViewManager.getInstance().LoadHighScore();
					AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_SCORE);
				});
			});
		}
		
		if(GUI.Button(new Rect(62, 135+buttonsOffsetY, 208, 97), bt_feedback))
		{
			UIClickManaged(delegate()
			{
				GameManager.showFeedback();
			});
		}

		// The texture reflects the current music state; after toggling, the new state is saved as
		// the sound setting.
		if(GUI.Button(new Rect(269, 135+buttonsOffsetY, 167, 97), SoundManager.Instance.isMusicOn? bt_sound : bt_sound_off))
		{
			UIClickManaged(delegate()
			{
				SoundManager.Instance.toggleMusic();			
				Configuration.setSoundFx(SoundManager.Instance.isMusicOn);				
				AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_SOUND);
			});
		}
		
		
		if(GUI.Button(new Rect(0, 256, 128, 64), heyzap_button))
		{
			UIClickManaged(delegate()
			{
				Debugger.Log("Heyzap checkin!");
				HeyzapLib.checkin();
			});
		}
		
		// Anchored to the bottom-right corner of the design space by its own width and height.
		if(GUI.Button(new Rect(480 - bt_get_hearts3.width,320 - bt_get_hearts3.height, bt_get_hearts3.width, bt_get_hearts3.height), bt_get_hearts3))
		{
			UIClickManaged(delegate()
			{
				openHeartsStore();
			});
		}
		
		GUI.Box(new Rect(443, 283, heart_icon.width, heart_icon.height), heart_icon);
		// The heart swaps frames whenever the time passes the stored mark, and then sets the next
		// mark 0.5 s ahead. For example, a swap at 3.2 s sets the next one for 3.7 s.
		float time = Time.time;
		if(time > continue_heart_next_frame)
		{
			if(heart_icon == icon_hearts_frame1)
			{
				heart_icon = icon_hearts_frame2;
			}
			else
			{
				heart_icon = icon_hearts_frame1;
			}
			continue_heart_next_frame = time + 0.5f;
		}
		
		// Two invisible 100x100 corner buttons forward messages to other components on this
		// GameObject; with no receiver, nothing happens.
		if(GUI.Button(new Rect(0, 0, 100, 100), string.Empty))
		{
			SendMessage("OnCheatButtonCount", SendMessageOptions.DontRequireReceiver);
		}
		
		if(GUI.Button(new Rect(380, 0, 100, 100), string.Empty))
		{
			SendMessage("OnCheatButtonCheck", SendMessageOptions.DontRequireReceiver);
		}

			
		// The prefix depends on the bundle ID; the store version and subversion follow it.
		string bundleText = Configuration.BundleID == BundleID.GooglePlay ? "GP:" : "AM:";
		string bundleVersionText = bundleText + Store.BundleVersion + ".(" + Store.SubVersion + ")";
		GUI.Label(new Rect(200, 310, 80, 10), bundleVersionText, versionStyle);
		
		EndUIResizing();
	}
	
	private bool stopCheckingBackKey = false;
	void renderQuitMenu()
	{
		// "Yes" ends the process at once; "no" clears quitMenu so the prompt stops being drawn.
		showPromptMessage("Are you sure you want to quit?", 
			
		//yes
		delegate()
		{
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}, 
		
		//no
		delegate()
		{
			quitMenu = false;
		});
	}
	
	private void openHeartsStore()
	{
		// The ad is hidden while the store is open, and closeStoreDelegate shows it again.
		AndroidNativeInterface.HideAdCall();
		
		storeUI.openHeartStore();
		showHeartsStore = true;
		
		AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_HEARTS);
	}
	
	private void closeStoreDelegate()
	{
		showHeartsStore = false;
		
		AndroidNativeInterface.ShowAdCall();
	}
	
	private void storeWillPurchase()
	{	
		// Blocks the store UI while a purchase is in progress; the success and failure callbacks
		// restore it.
		storeUI.disableUI();
		storeUI.showLoading();
	}
	
	/// <summary>
	/// On failure the store UI is restored and closed before the error alert is shown.
	/// </summary>
	private void storePurchaseHeartFailed(string error)
	{
		storeUI.hideLoading();
		storeUI.enableUI();
		
		storeUI.closeHeartsStore();
		
		showAlert(error);
	}
	
	/// <summary>
	/// On success the store UI is restored, OnPickCoin goes to any receiver on this GameObject, and
	/// the store shows the dialog for the bought pack.
	/// </summary>
	private void storePurchaseHeartSuccess(string heartpack_id)
	{
		Debug.Log("storePurchaseHeartSuccess: " + heartpack_id);
		
		storeUI.hideLoading();
		storeUI.enableUI();
			
		SendMessage("OnPickCoin", SendMessageOptions.DontRequireReceiver);
		
		storeUI.showNativeDialogForId(heartpack_id);
	}
	
	private void storeEarnFreeHearts()
	{
		TapJoy.getInstance().showOffers();
	}
}
