/// <summary>
/// Holds button event names as mutable static strings, plus three builders that append a game
/// mode's enum name in parentheses.
/// </summary>
public class FlurryEvent {
	
	public static string BTN_PLAY			= "BTN_PLAY";
	public static string BTN_SCORE			= "BTN_SCORE";
	public static string BTN_SOUND			= "BTN_SOUND";
	public static string BTN_CONTINUE		= "BTN_CONTINUE";
	public static string BTN_MENU			= "BTN_MENU";
	public static string BTN_HEARTS			= "BTN_HEARTS";
	public static string BTN_10HEARTS		= "BTN_10HEARTS";
	public static string BTN_50HEARTS		= "BTN_50HEARTS";
	public static string BTN_100HEARTS		= "BTN_100HEARTS";
	public static string BTN_500HEARTS		= "BTN_500HEARTS";
	public static string BTN_5000HEARTS		= "BTN_5000HEARTS";
	public static string BTN_REMOVEADS		= "BTN_REMOVEADS";
	public static string BTN_FREEHEARTS		= "BTN_FREEHEARTS";
	
	/// <summary>
	/// For PigrushMode.Arctic this returns "BTN_PRESS_(Arctic)".
	/// </summary>
	public static string BTN_PRESS (PigrushMode mode) {
		return "BTN_PRESS_(" + mode.ToString() + ")";
	}
	
	/// <summary>
	/// The space inside "PLAY AGAIN" is part of the name, e.g. "BTN_PLAY AGAIN_(Arctic)".
	/// </summary>
	public static string BTN_PLAY_AGAIN (PigrushMode mode) {
		return "BTN_PLAY AGAIN_(" + mode.ToString() + ")";
	}
	
	public static string BTN_RESTART (PigrushMode mode) {
		return "BTN_RESTART_(" + mode.ToString() + ")";
	}

}
