/*
 * Draws an in-game store with Unity's immediate-mode GUI. OnGUI renders either a hearts purchase
 * screen or a TapJoy featured-app offer, chosen by selectedStore, and draws no store content while
 * it is None. The open and close methods only switch selectedStore, and buying goes through
 * buyHearts to AndroidNativeInterface.PurchaseItemCall. PurchaseOrderConfirmed,
 * PurchaseOrderFailed and the two cancel methods are public entry points that credit hearts, hide
 * ads, restore the UI and raise the public delegates. LoadTextures must run before the store is
 * drawn, because rendering reads its textures and the hearts_icons table directly.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// These callbacks are assigned by the owner to hear about store events. Each is invoked only when
/// it is non-null, so leaving one unset is allowed.
/// </summary>
public delegate void StoreUICloseStoreDelegate();
public delegate void StoreUIWillPurchaseDelegate();
public delegate void StoreUIPurchaseHeartSuccessDelegate(string heartpack_id);
public delegate void StoreUIPurchaseHeartFailedDelegate(string error);
public delegate void StoreUIEarnFreeHeartsClickDelegate();
public delegate void StoreUIFeaturedAppClose();


public class StoreUI : BaseUI {

	/// <summary>
	/// Selects which screen OnGUI draws. With None, only base.OnGUI draws anything.
	/// </summary>
	enum StoreKind {
		None,
		Hearts,
		TapJoyFeaturedApp
	}
	
	public StoreUICloseStoreDelegate 					storeUICloseStoreDelegate;	
	public StoreUIWillPurchaseDelegate 					storeUIWillPurchaseDelegate;
	public StoreUIPurchaseHeartSuccessDelegate 			storeUIPurchaseHeartSuccessDelegate;
	public StoreUIPurchaseHeartFailedDelegate 			storeUIPurchaseHeartFailedDelegate;
	public StoreUIEarnFreeHeartsClickDelegate			storeUIEarnFreeHeartsClickDelegate;
	public StoreUIFeaturedAppClose						storeUIFeaturedAppClose;
	
	/// <summary>
	/// Lists the same eight names as PigrushMode, in a different order.
	/// </summary>
	public enum Themes{
		Normal,
		Easter,
		Halloween,
		Reigndeer,
		Pixel,
		Arctic,
		Ninja,
		Desert
	}
	
	internal Texture	store_bg;
	internal Texture	bt_ready;
	internal Texture	bt_get_hearts2;
	internal Texture	bt_earn_free_hearts;
	internal AudioClip	coinSFX;
	internal Texture	xmas_snow;

	/// <summary>
	/// Maps each IAP product id from Store to its button texture. It is filled in LoadTextures, and
	/// renderHeartsStore casts every lookup straight to Texture, so each pack id drawn there needs
	/// an entry.
	/// </summary>
	public Hashtable	hearts_icons;
	
	// fe assets
	internal Texture	bt_get_free_hearts;
	internal Texture	featured_app_icon_loading;
	internal Texture 	featured_app_icon_bg;
	internal Texture	featured_app_info_bg;
	
	/// <summary>
	/// Starting at None means nothing store-specific is drawn until openHeartStore or
	/// openFeaturedApp is called.
	/// </summary>
	private StoreKind selectedStore 	= StoreKind.None;	

	// gui styles
	private GUIStyle    userHeartsTitleStyle;
    private GUIStyle    userHeartsStyle;
	private	GUIStyle	storeTitleStyle;
	
	private GUIStyle	featureAppTitle;
	private GUIStyle	featuredAppInfoAStyle;
	private GUIStyle	featuredAppInfoBStyle;
	
	private bool		isGoogle;
	/// <summary>
	/// Horizontal shift applied only to packs 4 and 5. For example, pack 4 is drawn at x = 80 + 45
	/// = 125.
	/// </summary>
	private int			xspacer;
	/// <summary>
	/// Set to 0 with TapJoy and -100 without it, which moves the hearts-store close button left
	/// when the earn-free-hearts button is not drawn. For example, its x becomes half width + 35 -
	/// 100.
	/// </summary>
	private int 		xpacer2;
	/// <summary>
	/// Copied once in init, so later changes to TapJoy's isEnabled flag do not show or hide the
	/// earn button.
	/// </summary>
	private bool		hasTapjoy;
	
	public override void LoadTextures () {
		base.LoadTextures();
		store_bg = (Texture) Resources.Load(uiAssetsPath + "/store_bg");		
		bt_get_hearts2 = (Texture) Resources.Load(uiAssetsPath + "/bt_get_hearts2");
		bt_earn_free_hearts = (Texture) Resources.Load(uiAssetsPath + "/bt_earn_free_hearts");
		bt_get_free_hearts = (Texture) Resources.Load(uiAssetsPath + "/bt_get_free_hearts");
		
		featured_app_icon_loading = (Texture) Resources.Load(uiAssetsPath + "/featured_app_icon_loading");
		featured_app_icon_bg = (Texture) Resources.Load(uiAssetsPath + "/featured_app_icon_bg");
		featured_app_info_bg = (Texture) Resources.Load(uiAssetsPath + "/featured_app_info_bg");
		
		// A new table is built on each call, so loading again replaces the entries instead of
		// adding to them. The six Store ids must all differ, because Hashtable.Add throws
		// ArgumentException on a duplicate key.
		hearts_icons = new Hashtable();
		hearts_icons.Add(Store.IAP_hearts_pack1, (Texture) Resources.Load(uiAssetsPath + "/store_hearts_pack1"));
		hearts_icons.Add(Store.IAP_hearts_pack2, (Texture) Resources.Load(uiAssetsPath + "/store_hearts_pack2"));
		hearts_icons.Add(Store.IAP_hearts_pack3, (Texture) Resources.Load(uiAssetsPath + "/store_hearts_pack3"));
		hearts_icons.Add(Store.IAP_hearts_pack4, (Texture) Resources.Load(uiAssetsPath + "/store_hearts_pack4"));
		hearts_icons.Add(Store.IAP_hearts_pack5, (Texture) Resources.Load(uiAssetsPath + "/store_hearts_pack5"));
		hearts_icons.Add(Store.IAP_remove_ads, (Texture) Resources.Load(uiAssetsPath + "/store_remove_ads"));
		xmas_snow = (Texture)Resources.Load(uiAssetsPath +"/xmas_snow");
		
		bt_ready = (Texture)Resources.Load(uiAssetsPath + "/bt_ready");
		
		// The coin sound comes from the shared Sounds folder, not from uiAssetsPath.
		coinSFX = (AudioClip) Resources.Load("Sounds/pickcoin");
	}
	
	void Start () {
		init();
	}
	
	public virtual void OnApplicationFocus( bool focus  ) 
	{		
	}

	/// <summary>
	/// Each style is taken from a Configuration factory and then given a font. The featured-app
	/// info styles also get colours: A (Dark_Brown) is used for field labels and B (Brown) for
	/// their values in renderFeaturedApp.
	/// </summary>
	private void init () {		
		userHeartsTitleStyle  = Configuration.style_blackNormal();
        userHeartsTitleStyle.font = fontVerySmall;
		
        userHeartsStyle = Configuration.style_blackNormal();
        userHeartsStyle.font = fontMedium;	
		
		storeTitleStyle = Configuration.style_whiteCentered();
		storeTitleStyle.font = fontBig;
		
		featureAppTitle = Configuration.style_whiteCentered();
		featureAppTitle.font = fontSmall;
		
		featuredAppInfoAStyle = Configuration.style_blackNormal();
		featuredAppInfoAStyle.font = fontVerySmall;
		featuredAppInfoAStyle.normal.textColor = Colors.Dark_Brown;
		
		featuredAppInfoBStyle = Configuration.style_blackNormal();
		featuredAppInfoBStyle.font = fontVerySmall;
		featuredAppInfoBStyle.normal.textColor = Colors.Brown;
		
		isGoogle = (Configuration.BundleID == BundleID.GooglePlay);
		xspacer = 45;
		hasTapjoy = TapJoy.getInstance().isEnabled;
		// This ternary produces the -100 shift whenever TapJoy is disabled.
		xpacer2 = (hasTapjoy) ? 0 : -100; 
    }
	
    /// <summary>
    /// Store drawing sits between BeginUIResizing and EndUIResizing. base.OnGUI runs last, so
    /// whatever it draws is painted over the store.
    /// </summary>
    public override void OnGUI() {
		GUI.skin = guiSkin;       
        BeginUIResizing();
		switch (selectedStore) {
			case StoreKind.Hearts: 
				renderHeartsStore();
				break;
			case StoreKind.TapJoyFeaturedApp:
				renderFeaturedApp();
				break;
		}
		EndUIResizing();
        base.OnGUI();
    }
	
	// fe methoods
	
	public void openFeaturedApp () {
		selectedStore = StoreKind.TapJoyFeaturedApp;
		// The screen appears at once with whatever texture featured_app_icon_loading holds.
		// Because a successful download overwrites that field, a later open first shows the
		// previously downloaded icon until the new one arrives.
		StartCoroutine(loadFeaturedAppIcon());
	}
	
	public void closeFeaturedApp () {
		selectedStore = StoreKind.None;	
	}
	
	/// <summary>
	/// Waits for the download by yielding the WWW object. On an error the current texture is kept,
	/// and closing the screen does not stop this coroutine.
	/// </summary>
	IEnumerator loadFeaturedAppIcon () {
		WWW www = new WWW(TapJoy.getInstance().featuredApp.iconURL);
		yield return www;
		if (www.error == null) {
			featured_app_icon_loading = www.texture;			
		}
	}
	
	/// <summary>
	/// Reads the featured app's name, amount, cost and redirect URL from the TapJoy singleton on
	/// every GUI pass, so changes there appear immediately.
	/// </summary>
	private void renderFeaturedApp () {
		
		GUI.DrawTexture(new Rect(0, 0, notification_bg.width, notification_bg.height), notification_bg);
		renderHeartsStatus(TapJoy.getInstance().totalHearts);
		
		GUI.Box(new Rect(0, 35, notification_title.width, notification_title.height), notification_title);
		GUI.Label (new Rect(0, 40, notification_title.width, notification_title.height), "Earn Free Hearts by Installing...", featureAppTitle);
		
		GUI.Box(new Rect(85, 130, featured_app_icon_bg.width, featured_app_icon_bg.height), featured_app_icon_bg);
		// The icon is centred on the point (135, 180) using x = 135 - width/2. For a 100×100 icon
		// that gives (85, 130), the same corner as the icon background drawn above.
		GUI.Box(new Rect(135 - featured_app_icon_loading.width/2, 180 - featured_app_icon_loading.height/2, featured_app_icon_loading.width, featured_app_icon_loading.height), featured_app_icon_loading);		
		
		GUI.Box(new Rect(200, 120, featured_app_info_bg.width, featured_app_info_bg.height), featured_app_info_bg);
		GUI.Label (new Rect(230, 135, 160, 60), "App Name:", featuredAppInfoAStyle);	
		GUI.Label (new Rect(235, 150, 150, 60), TapJoy.getInstance().featuredApp.name, featuredAppInfoBStyle);	
		
		GUI.Label (new Rect(230, 165, 160, 60), "Hearts Earned:", featuredAppInfoAStyle);	
		GUI.Box(new Rect(235, 177, icon_hearts.width, icon_hearts.height), icon_hearts);
		GUI.Label (new Rect(255, 180, 200, 60), TapJoy.getInstance().featuredApp.amount.ToString(), featuredAppInfoBStyle);
		
		GUI.Label (new Rect(230, 195, 160, 60), "Price:", featuredAppInfoAStyle);	
		GUI.Label (new Rect(235, 210, 200, 60), TapJoy.getInstance().featuredApp.cost, featuredAppInfoBStyle);						
		
		// x = centre - width + 30 puts this button's right edge 30 px past the centre, exactly
		// where the close button below begins.
		if (GUI.Button(new Rect( Configuration.NativeResolution.x/2 - bt_get_free_hearts.width + 30, 260, bt_get_free_hearts.width, bt_get_free_hearts.height), bt_get_free_hearts)) {
			UIClickManaged(delegate {
				Application.OpenURL(TapJoy.getInstance().featuredApp.redirectURL);
			});
		}
		
		if (GUI.Button(new Rect( Configuration.NativeResolution.x/2 + 30, 260, bt_close.width, bt_close.height), bt_close)) {
			UIClickManaged(delegate {
				// The owner is notified before selectedStore returns to None.
				if (storeUIFeaturedAppClose != null)
					storeUIFeaturedAppClose();
				
				closeFeaturedApp();
			});
		}
	}
	
	// end fe methods
	
	 private void renderUserHearts () {
        /***
        * Render number of hearts
        */
        GUI.Label(new Rect(430, 60, 70, 30), "My Hearts:", userHeartsTitleStyle);
        GUI.Box(new Rect(430, 78, icon_hearts.width, icon_hearts.height), icon_hearts);
        GUI.Label(new Rect(450, 75, 100, 40), TapJoy.getInstance().totalHearts.ToString(), userHeartsStyle);
    }
	
	private void renderHeartsStore () {
		
		// Drawing order sets layering: background, hearts status, snow, title, then buttons on
		// top.
		GUI.DrawTexture(new Rect(0, 0, store_bg.width, store_bg.height), store_bg);
		renderHeartsStatus(TapJoy.getInstance().totalHearts);
		
		//xmas background
		GUI.Box(new Rect(120, 90, xmas_snow.width, xmas_snow.height), xmas_snow);
		GUI.Box(new Rect(300, 80, xmas_snow.width, xmas_snow.height), xmas_snow);
		// Dividing by 1.5f draws this snow patch at two-thirds size; for example, 60 px becomes 40
		// px.
		GUI.Box(new Rect(135, 165, (xmas_snow.width/1.5f), (xmas_snow.height/1.5f)), xmas_snow);
		GUI.Box(new Rect(150, 145, xmas_snow.width, (xmas_snow.height/1.5f)), xmas_snow);
		GUI.Box(new Rect(240, 230, (xmas_snow.width/1.5f), (xmas_snow.height/1.5f)), xmas_snow);
		//endo of xmas background

		GUI.Box(new Rect(0, 30, notification_title.width, notification_title.height), notification_title);
		GUI.Label (new Rect(0, 35, notification_title.width-15, notification_title.height), "Heart Attack Sale!", storeTitleStyle);
			
		// The close button's x includes xpacer2, so it sits 100 px further left when there is no
		// earn-free-hearts button.
		if(GUI.Button(new Rect( Configuration.NativeResolution.x/2 + 35 + xpacer2, 260, bt_close.width, bt_close.height ), bt_close))
		{
			UIClickManaged(delegate {
				closeHeartsStore();
			});
			
		}

		//////////EARN FREE HEARTS////////////////////
		if(hasTapjoy && GUI.Button(new Rect( Configuration.NativeResolution.x/2 - bt_earn_free_hearts.width + 35  , 265, bt_earn_free_hearts.width, bt_earn_free_hearts.height ), bt_earn_free_hearts))
		{
			// The earn button is reached only when hasTapjoy is true, because && skips drawing it
			// otherwise. The owner's delegate runs before the analytics event is logged.
			UIClickManaged(delegate {
				if (storeUIEarnFreeHeartsClickDelegate != null)
					storeUIEarnFreeHeartsClickDelegate();
				
				AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_FREEHEARTS);
			});
		}
		
		
		//////////HEARTS IAP////////////////////
		Texture texture0 = (Texture) hearts_icons[Store.IAP_hearts_pack1];
		// Pack 1 is drawn at 1/1.2 size, so a 120×120 texture shows as 100×100; the other packs
		// use their native size.
		if (GUI.Button(new Rect(100, 100, texture0.width/1.2f, texture0.height/1.2f), texture0)) {
			buyHearts(Store.IAP_hearts_pack1);
			// This event is logged even when buyHearts returns early for lack of internet, since
			// the check happens inside buyHearts.
			AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_10HEARTS);
		}
		
		Texture texture1 = (Texture) hearts_icons[Store.IAP_hearts_pack2];
		if (GUI.Button(new Rect( 200, 90, texture1.width, texture1.height ), texture1)) {
			buyHearts(Store.IAP_hearts_pack2);
			AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_50HEARTS);
		}
		
		Texture texture2 = (Texture) hearts_icons[Store.IAP_hearts_pack3];
		if (GUI.Button(new Rect( 290, 95, texture2.width, texture2.height ), texture2)) {
			buyHearts(Store.IAP_hearts_pack3);
			AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_100HEARTS);
		}
		
		Texture texture3 = (Texture) hearts_icons[Store.IAP_hearts_pack4];
		// Packs 4 and 5 share the xspacer shift, forming a second row below packs 1 to 3.
		if (GUI.Button(new Rect( 80 + xspacer, 170, texture3.width, texture3.height ), texture3)) {
			buyHearts(Store.IAP_hearts_pack4);
			AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_500HEARTS);
		}
		
		Texture texture4 = (Texture) hearts_icons[Store.IAP_hearts_pack5];
		if (GUI.Button(new Rect( 200 + xspacer, 165, texture4.width, texture4.height ), texture4)) {
			buyHearts(Store.IAP_hearts_pack5);
			AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_5000HEARTS);
		}
	}
	
	public void openHeartStore () {		
		updateFEValues();
		// Switching the kind is enough, because the next OnGUI pass renders the hearts screen.
		selectedStore = StoreKind.Hearts;
	}
	
	public void closeHeartsStore () {
		// Unlike closeFeaturedApp, this also notifies the owner through storeUICloseStoreDelegate.
		selectedStore = StoreKind.None;					
		if (storeUICloseStoreDelegate != null)
			storeUICloseStoreDelegate();
	}
	
	private void buyHearts (string packIAPId) {		
		
		// The connectivity check runs at click time and shows an alert. In that case no delegate
		// fires and no purchase call is made.
		if ( ! Configuration.hasInternet()) {
			showAlert ("oops! No internet connection. Please try again later.");
			return;
		}
		
		// The will-purchase delegate always fires before the native purchase request, giving the
		// owner a chance to react first.
		UIClickManaged(delegate{
			if (storeUIWillPurchaseDelegate != null)
				storeUIWillPurchaseDelegate();
			
			AndroidNativeInterface.PurchaseItemCall(packIAPId);
		});		
	}
	
	void updateFEValues () {		
	}
	
	/// <summary>
	/// Both cancel entry points hide loading and re-enable the UI, in opposite orders. Neither
	/// raises a delegate or changes selectedStore.
	/// </summary>
	public void userCancel (string msg) {
		hideLoading();
		enableUI();
	}
 
    public void UserCanceled() {
        enableUI();
        hideLoading();
    }
 
    /// <summary>
    /// Only the failure delegate is raised, with a fixed message. Loading and the UI are not
    /// restored here.
    /// </summary>
    public void PurchaseOrderFailed() {
		updateFEValues();
		if (storeUIPurchaseHeartFailedDelegate != null)
			storeUIPurchaseHeartFailedDelegate("oops! There was a problem trying to purchase your item. Please try again later");
    }
	
    /// <summary>
    /// Every heart pack also sets the remove-ads preference to 1 and hides ads. Pack amounts are 1
    /// → 50, 2 → 200, 3 → 500, 4 → 1000 and 5 → 2000 hearts.
    /// </summary>
    public void PurchaseOrderConfirmed(string item_id) {
        // This stays 0 for IAP_remove_ads and for unrecognised ids. Those still call
        // heartsAward(0), raise the success delegate and add 0 to the stat.
        int amountvalue = 0;
		
        if (item_id == Store.IAP_hearts_pack1) {
            amountvalue = 50;
            PlayerPrefs.SetInt(Store.IAP_remove_ads, 1);
            AndroidNativeInterface.HideAdCall();
        } else if (item_id == Store.IAP_hearts_pack2) {
            amountvalue = 200;
            PlayerPrefs.SetInt(Store.IAP_remove_ads, 1);
            AndroidNativeInterface.HideAdCall();
        } else if (item_id == Store.IAP_hearts_pack3) {
            amountvalue = 500;
            PlayerPrefs.SetInt(Store.IAP_remove_ads, 1);
            AndroidNativeInterface.HideAdCall();
        } else if (item_id == Store.IAP_hearts_pack4) {
            amountvalue = 1000;
            PlayerPrefs.SetInt(Store.IAP_remove_ads, 1);
            AndroidNativeInterface.HideAdCall();
        } else if (item_id == Store.IAP_hearts_pack5) {
            amountvalue = 2000;
            PlayerPrefs.SetInt(Store.IAP_remove_ads, 1);
            AndroidNativeInterface.HideAdCall();
        } else if (item_id == Store.IAP_remove_ads) {
            PlayerPrefs.SetInt(Store.IAP_remove_ads, 1);
            AndroidNativeInterface.HideAdCall();
        } 

        int oldBalance = TapJoy.getInstance().totalHearts;
        // The award amount is the value chosen above; for example, pack 3 credits 500.
        TapJoy.getInstance().heartsAward(amountvalue);

        updateFEValues();

        if (storeUIPurchaseHeartSuccessDelegate != null) {
            storeUIPurchaseHeartSuccessDelegate(item_id);
        }
		
		//update game stats
		GameManager.Instance.statsManager.updateStat(Stats.livesCollected, amountvalue, StatOperation.add);
    }
	
    /// <summary>
    /// Returns true only when the stored int is exactly 1, and a missing key reads as 0. Because
    /// every pack writes 1 under IAP_remove_ads, BoughtStoreId(Store.IAP_remove_ads) becomes true
    /// after any confirmed pack.
    /// </summary>
    public static bool BoughtStoreId(string storeid) {
        return (PlayerPrefs.GetInt(storeid,0) == 1);
    }
	
	/// <summary>
	/// Chooses the dialog text by product id and replaces {HEARTS} with the amount; for example,
	/// pack 3 yields "…500 hearts were added…". IAP_remove_ads shows its own text and returns
	/// early, while unknown ids leave amountvalue at 0, so no dialog is shown.
	/// </summary>
	public void showNativeDialogForId (string item_id) {
		Debug.Log("Will show dialog for id: " + item_id);
		
        int amountvalue = 0;
		string itemmsg = string.Empty;
		
        if (item_id == Store.IAP_hearts_pack1) {
            amountvalue = 50;			
			itemmsg = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance and all ads were removed.".Replace("{HEARTS}", amountvalue.ToString());
        } else if (item_id == Store.IAP_hearts_pack2) {
            amountvalue = 200;
			itemmsg = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance and all ads were removed.".Replace("{HEARTS}", amountvalue.ToString()); 
        } else if (item_id == Store.IAP_hearts_pack3) {
            amountvalue = 500;
			itemmsg = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance and all ads were removed.".Replace("{HEARTS}", amountvalue.ToString());
        } else if (item_id == Store.IAP_hearts_pack4) {
            amountvalue = 1000;
			itemmsg = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance and all ads were removed.".Replace("{HEARTS}", amountvalue.ToString());
        } else if (item_id == Store.IAP_hearts_pack5) {
            amountvalue = 2000;
			itemmsg = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance and all ads were removed.".Replace("{HEARTS}", amountvalue.ToString());
        } else if (item_id == Store.IAP_remove_ads) {
			AndroidNativeInterface.ShowDialogCall("Ads Removed;Thank you for your purchase. All ads were removed.");
			return;
        } 
		
		if (amountvalue > 0) {
			AndroidNativeInterface.ShowDialogCall(itemmsg);
		}
	}
}
