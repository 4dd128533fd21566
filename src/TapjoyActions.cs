/// <summary>
/// Tapjoy action ids reported through TapJoy.actionComplete; placeholders until the app's ids are set.
/// </summary>
public static class TapjoyActions {
	public static string PLAY_2ND_DAY = "YOUR_TAPJOY_ACTION_PLAY_2ND_DAY";
	public static string PLAY_3RD_DAY = "YOUR_TAPJOY_ACTION_PLAY_3RD_DAY";
	public static string PLAY_4TH_DAY = "YOUR_TAPJOY_ACTION_PLAY_4TH_DAY";
	public static string REACH_20K_SCORE = "YOUR_TAPJOY_ACTION_REACH_20K_SCORE";
}
