// Stand-in of the Unity engine: Application, running as the Unity editor on a Mac (the game's editor mode).
namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXEditor; } }
		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }

		/// <summary>The scene is replaced at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.Output("LoadLevel " + name);
			EngineHost.pendingLevel = name;
		}

		/// <summary>Recorded in EngineHost.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			EngineHost.Output("OpenURL " + url);
		}
	}
}
