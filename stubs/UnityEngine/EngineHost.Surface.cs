// Stand-in of the Unity engine: the surface part of the host side (resources, prefs, network, input, GUI). Not part of Unity's API.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static string resourcesRoot, prefsPath;
		internal static IList<GuiRecord> gui = new List<GuiRecord>();

		/// <summary>Where Resources.Load reads; default Resources/ beside the running assembly.</summary>
		public static string ResourcesRoot
		{
			get { return resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { resourcesRoot = value; Resources.ClearCache(); }
		}

		/// <summary>The PlayerPrefs file, loaded when set; null keeps them in memory only.</summary>
		public static string PrefsPath
		{
			get { return prefsPath; }
			set { prefsPath = value; PlayerPrefs.Load(value); }
		}

		/// <summary>What Application.internetReachability answers.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>GUI coordinates (y from the top): pressed, with a GUI click, in the next frame, released in the one after.</summary>
		public static void Click(float x, float y) { Input.Press(x, y, true); Input.Release(1); }

		/// <summary>Pressed in the next frame and held until MouseUp (no GUI click).</summary>
		public static void MouseDown(float x, float y) { Input.Press(x, y, false); }

		public static void MouseUp() { Input.Release(0); }

		/// <summary>Pressed in the next frame and held for that many frames.</summary>
		public static void Key(KeyCode key, int frames = 1) { Input.Key(key, frames); }

		/// <summary>Sets the open TouchScreenKeyboard's text and marks it done.</summary>
		public static void TypeText(string text)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.open;
			if (k == null) return;
			k.text = text;
			k.done = true;
			k.active = false;
		}

		/// <summary>One touch: Began at (x0,y0) in the next frame, Moved on each following frame, Ended at (x1,y1) after `frames`.</summary>
		public static void Drag(float x0, float y0, float x1, float y1, int frames) { Input.Drag(x0, y0, x1, y1, frames); }

		/// <summary>The elements drawn in the last frame.</summary>
		public static IList<GuiRecord> Gui { get { return gui; } }
	}
}
