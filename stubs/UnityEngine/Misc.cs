// Stand-in of the Unity engine: Debug, SystemInfo, HideInInspector, platform enums and the Android bridge (device only).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only two members; Android is 1 here but 11 in Unity's RuntimePlatform, so numeric values
	/// differ.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	/// <summary>Prints through EngineHost.Output.</summary>
	public static class Debug
	{
		public static void Log(object message) { if (EngineHost.Output != null) EngineHost.Output(message != null ? message.ToString() : "Null"); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed value on every run here, where Unity returns an identifier read from the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "5f2b0c3e9d8a4e71b6c04a1f7e2d9b38"; } }
	}

	// Android bridge: reached only on the device (Configuration.isDevice()), never here.
	public struct jvalue { }

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { throw new NotSupportedException("Android only"); }
		public static int DetachCurrentThread() { throw new NotSupportedException("Android only"); }
		public static IntPtr FindClass(string name) { throw new NotSupportedException("Android only"); }
		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { throw new NotSupportedException("Android only"); }
		public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { throw new NotSupportedException("Android only"); }
	}

	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
		public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
		public T Get<T>(string fieldName) { throw new NotSupportedException("Android only"); }
		public T GetStatic<T>(string fieldName) { throw new NotSupportedException("Android only"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new NotSupportedException("Android only"); }
	}
}
