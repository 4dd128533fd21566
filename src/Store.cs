/// <summary>
/// Object with variables with platform unique values
/// </summary>
public static class Store
{
	public static string SubVersion = "0"; // new build subversion
	public static string BundleVersion = "1.1.0"; // new build version	
	public static string VersionCode = "5"; // version code (android)
	/// <summary>
	/// In-app product ids. These must match the products configured in the store.
	/// </summary>
	public static string IAP_hearts_pack1  = "50_hearts";
	public static string IAP_hearts_pack2  = "200_hearts";
	public static string IAP_hearts_pack3  = "500_hearts";
	public static string IAP_hearts_pack4  = "1000_hearts";
	public static string IAP_hearts_pack5  = "2000_hearts";
	/// <summary>
	/// Same value as BundleID.GooglePlay.
	/// </summary>
	public static string BundleId = "com.pelmevel.google.pig_rush"; // the android bundle id
	public static string IAP_remove_ads = "remove_ads";
}
