using UnityEngine;

public class Debugger {
	public Debugger()
	{
	}
	
	/// <summary>
	/// Keeps each message as a line of Configuration.DebugLogString (shown by the log cheat);
	/// prints it only when Configuration.isDevelopment is true.
	/// </summary>
	public static void Log(string msg) {
		Configuration.DebugLogString += msg + "\n";
		if (Configuration.isDevelopment) {
			Debug.Log(msg);
		}/*if*/
	}/*Log*/
}
