// Stand-in of the Unity engine: the host side that Unity itself would be. The start (player/)
// and the tests drive the game through it: scenes, prefabs, frames, input and what is shown.
// Not part of Unity's API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One GUI element drawn in the last frame, in screen coordinates (y from the top).</summary>
	public class GuiRecord
	{
		public string Kind;      // Box, Label, Button, DrawTexture, Toggle, Window
		public Rect Rect;        // on screen, after GUI.matrix, groups, windows and scroll views
		public string Text;      // its text, or null
		public string Texture;   // its texture's name, or null
		public bool InWindow;    // drawn inside a GUI.Window (on top of everything else)
		public override string ToString()
		{
			return Kind + " (" + (int)Rect.x + "," + (int)Rect.y + " " + (int)Rect.width + "x" + (int)Rect.height + ")"
				+ (Text != null ? " \"" + Text + "\"" : "") + (Texture != null ? " [" + Texture + "]" : "");
		}
	}

	public static partial class EngineHost
	{
		// ---- runtime part (EngineHost.Runtime.cs) ----
		// public static Action<string> Output;                       where Debug.Log, LoadLevel, OpenURL and exceptions print; default Console.WriteLine
		// public static void RegisterScene(string name, Action build);
		// public static GameObject CreatePrefab(string name);        a GameObject kept out of the scene (no messages, no physics); its copies are scene objects
		// public static void RegisterPrefab(string path, GameObject prefab);   what Resources.Load(path) returns
		// public static GameObject FindPrefab(string path);
		// public static void LoadScene(string name);                 destroys every scene object and builds the scene now
		// public static string CurrentScene { get; }
		// public static void Step();                                 one frame
		// public static void Run(int frames);
		// public static IEnumerable<GameObject> Objects { get; }     scene objects alive
		// public static List<string> OpenedUrls { get; }
		// public static void Reset();                                every object destroyed, time, input, GUI, scenes and prefabs cleared

		// ---- surface part (EngineHost.Surface.cs) ----
		// public static string ResourcesRoot;                        default: Resources/ beside the running assembly
		// public static string PrefsPath;                            PlayerPrefs file; null keeps them in memory
		// public static NetworkReachability Reachability;             what Application.internetReachability answers
		// public static void Click(float x, float y);                 GUI coordinates: pressed in the next frame, released in the one after
		// public static void MouseDown(float x, float y);             held from the next frame on
		// public static void MouseUp();
		// public static void Key(KeyCode key);                        held in the next frame only
		// public static void TypeText(string text);                   sets the open TouchScreenKeyboard's text and marks it done
		// public static void Drag(float x0, float y0, float x1, float y1, int frames);   one touch: Began, Moved each frame, Ended
		// public static IList<GuiRecord> Gui { get; }                 the elements drawn in the last frame
	}
}
