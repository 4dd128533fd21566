/*
 * Wraps entry points of the native library "nativebridge" behind public static methods that
 * forward each call only when Configuration.isDevice() reports true, so non-device runs skip the
 * native side. The ad-related wrappers CreateAdCall, ShowAdCall and ShowInterstitialCall first
 * return early when StoreUI.BoughtStoreId reports the remove-ads purchase. ShowInterstitialCall is
 * also held back until the games-played stat reaches five. The extern declarations are private, so
 * callers must go through the *Call wrappers.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class AndroidNativeInterface {
	
	/// <summary>
	/// Each extern is bound to the native library by its EntryPoint name, so a native symbol can be
	/// renamed only together with that attribute value.
	/// </summary>
	[DllImport("nativebridge", EntryPoint = "OpenedScene")]
	private static extern void OpenedScene (string sceneid);
	
	[DllImport("nativebridge", EntryPoint = "CreateAd")]
	private static extern void CreateAd ();
	
	[DllImport("nativebridge", EntryPoint = "HideAd")]
	private static extern void HideAd ();
	
	[DllImport("nativebridge", EntryPoint = "ShowAd")]
	private static extern void ShowAd ();
	
	[DllImport("nativebridge", EntryPoint = "ShowInterstitial")]
	private static extern void ShowInterstitial ();
	
	[DllImport("nativebridge", EntryPoint = "CacheInterstitial")]
	private static extern void CacheInterstitial ();
	
	[DllImport("nativebridge", EntryPoint = "FBStreamPublish")]
	private static extern void FBStreamPublish (string attachment);
	
	[DllImport("nativebridge", EntryPoint = "ShareIt")]
	private static extern void ShareIt (string message);
	
	[DllImport("nativebridge", EntryPoint = "PurchaseItem")]
	private static extern void PurchaseItem (string itemid);
	
	[DllImport("nativebridge", EntryPoint = "FlurryLogEvent")]
	private static extern void FlurryLogEvent (string eventname);
	
	[DllImport("nativebridge", EntryPoint = "FlurryOpenCatalog")]
	private static extern void FlurryOpenCatalog (string hook);
	
	[DllImport("nativebridge", EntryPoint = "ShowDialog")]
	private static extern void ShowDialog (string message);
	
	public static void OpenedSceneCall (string sceneid) {
		if (Configuration.isDevice()) {
			OpenedScene(sceneid);
		}
	}
	
	/// <summary>
	/// The remove-ads check runs before the device check, so after that purchase the native call is
	/// never reached on any platform.
	/// </summary>
	public static void CreateAdCall () {
		if (StoreUI.BoughtStoreId(Store.IAP_remove_ads)) {
			return;
		}
		if (Configuration.isDevice()) {
			CreateAd();
		}
	}
	
	/// <summary>
	/// HideAdCall has no purchase check, so hiding is still forwarded after ads are removed.
	/// </summary>
	public static void HideAdCall () {
		if (Configuration.isDevice()) {
			HideAd();
		}
	}
	
	public static void ShowAdCall () {
		if (StoreUI.BoughtStoreId(Store.IAP_remove_ads)) {
			return;
		}
		if (Configuration.isDevice()) {
			ShowAd();
		}
	}
	
	public static void ShowInterstitialCall () {
		if (StoreUI.BoughtStoreId(Store.IAP_remove_ads)) {
			return;
		}
		
		// Reads the games-played entry from the shared stats table, a Hashtable whose "value" is
		// parsed as an int, so a missing entry or a non-numeric value throws here instead of
		// skipping the ad. StatsManager.stopRecording adds 1 to this count per finished run.
		Hashtable h = (Hashtable)Configuration.statsDictionary[Stats.gamesPlayed.ToString()];
		int timesPlayed = int.Parse(h["value"].ToString());
		Debug.Log("times played : " + timesPlayed.ToString());
		
		// With timesPlayed at 4 the interstitial is only logged as skipped; from 5 on it is shown
		// on a device.
		if (timesPlayed >= 5) {
			if (Configuration.isDevice()) {
				ShowInterstitial();
			}
		}
		else {
			Debug.Log("played just: " + timesPlayed.ToString() + " times. no chartboost yet");
		}
	}
	
	/// <summary>
	/// Caching has no purchase check, unlike showing.
	/// </summary>
	public static void CacheInterstitialCall () {
		if (Configuration.isDevice()) {
			CacheInterstitial();
		}
	}
	
	public static void FBStreamPublishCall (string attachment) {
		if (Configuration.isDevice()) {
			FBStreamPublish(attachment);
		}
	}
	
	public static void ShareItCall (string message) {
		if (Configuration.isDevice()) {
			ShareIt(message);
		}
	}
	
	public static void PurchaseItemCall (string itemid) {
		if (Configuration.isDevice()) {
			PurchaseItem(itemid);
		}
	}
	
	public static void FlurryLogEventCall (string eventname) {
		if (Configuration.isDevice()) {
			FlurryLogEvent(eventname);
		}
	}
	
	public static void FlurryOpenCatalogCall (string hook) {
		if (Configuration.isDevice()) {
			FlurryOpenCatalog(hook);
		}
	}
	
	public static void ShowDialogCall (string message) {
		if (Configuration.isDevice()) {
			ShowDialog(message);
		}
	}

}
