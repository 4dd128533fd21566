/*
 * Wraps a native plugin library named "heyzapbridge" for a Unity component. The extern methods
 * call straight into native code. The managed load overloads all end in the single-int native
 * load, with 1 as the default int, and Start prompts a checkin.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class HeyzapLib : MonoBehaviour
{
	[DllImport("heyzapbridge", EntryPoint = "load")]
	public static extern void load(int b);
	
	[DllImport("heyzapbridge", EntryPoint = "promptCheckin")]
	public static extern void promptCheckin();
	
	[DllImport("heyzapbridge", EntryPoint = "checkin")]
	public static extern void checkin(string s);
	
	[DllImport("heyzapbridge", EntryPoint = "isSupported")]
	public static extern bool isSupported();
	
	/// <summary>
	/// The appID and appURL parameters reach no native call; only b is passed through.
	/// </summary>
	public static void load(int b, string appID, string appURL)
	{
		load(b);
	}
	
	public static void load(int b, string appID)
	{
		load(b);
	}
	
	public static void load()
	{
		load(1);
	}
	
	public static void load(string appID)
	{
		load(1, appID);
	}
	
	public static void load(string appID, string appURL)
	{
		load(1, appID, appURL);
	}
	
	public static void checkin()
	{
		checkin(string.Empty);
	}
	
	void Start()
	{
		// Start runs once before the component's first frame, so the prompt shows as soon as the
		// component is active.
		promptCheckin ();
	}
}
