using UnityEngine;

public class Debugger {
	public Debugger()
	{
	}
	
	/// <summary>
	/// Messages are dropped unless Configuration.isDevelopment is true.
	/// </summary>
	public static void Log(string msg) {
		if (Configuration.isDevelopment) {
			Debug.Log(msg);
		}/*if*/
	}/*Log*/
}
