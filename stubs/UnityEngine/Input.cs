// Stand-in of the Unity engine: Screen and Input (mouse, keys, touches), fed by EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 by 320 here, where Unity reports the size of the real screen or window.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 320; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, Menu = 319 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public int fingerId { get; set; }
		/// <summary>Screen position, y from the bottom.</summary>
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// queue[0] is applied at the start of the next frame, queue[1] in the one after, ...
		static readonly List<List<Action>> queue = new List<List<Action>>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static bool held, down, up;
		static Vector3 mouse;
		static int nextFinger;

		public static Touch[] touches { get { return touchList.ToArray(); } }
		/// <summary>
		/// Changes only where a press lands, while Unity tracks the pointer all the time.
		/// </summary>
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only the left button (0) ever reads as pressed here; Unity also reports right (1) and
		/// middle (2).
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Always Unknown here, while Unity reports the device's physical orientation.
		/// </summary>
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }

		static Vector2 ToScreen(float x, float y) { return new Vector2(x, Screen.height - y); }

		internal static void At(int frame, Action a)
		{
			while (queue.Count <= frame) queue.Add(new List<Action>());
			queue[frame].Add(a);
		}

		internal static void Press(float x, float y, bool gui)
		{
			At(0, delegate {
				held = down = true;
				mouse = ToScreen(x, y);
				if (gui) GUI.Press(x, y);
			});
		}

		internal static void Release(int frame) { At(frame, delegate { held = false; up = true; }); }

		internal static void Drag(float x0, float y0, float x1, float y1, int frames)
		{
			if (frames < 1) frames = 1;
			int id = nextFinger++;
			for (int i = 0; i <= frames; i++)
			{
				float t = (float)i / frames;
				Vector2 p = ToScreen(x0 + (x1 - x0) * t, y0 + (y1 - y0) * t);
				TouchPhase ph = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
				At(i, delegate {
					int k = touchList.FindIndex(o => o.fingerId == id);
					Touch touch = k < 0 ? new Touch { fingerId = id, position = p } : touchList[k];
					touch.deltaPosition = p - touch.position;
					touch.deltaTime = Time.deltaTime;
					touch.position = p;
					touch.phase = ph;
					if (k < 0) touchList.Add(touch); else touchList[k] = touch;
				});
			}
		}

		internal static void Key(KeyCode key, int frames)
		{
			At(0, delegate { keys.Add(key); keysDown.Add(key); });
			At(frames, delegate { keys.Remove(key); });
		}

		/// <summary>Applies the input queued for this frame.</summary>
		internal static void BeginFrame()
		{
			if (queue.Count == 0) return;
			List<Action> now = queue[0];
			queue.RemoveAt(0);
			foreach (Action a in now) a();
		}

		/// <summary>Clears the one-frame states.</summary>
		internal static void EndFrame()
		{
			down = up = false;
			keysDown.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touchList[i] = t;
			}
		}

		internal static void Reset()
		{
			queue.Clear();
			EndFrame();
			keys.Clear();
			touchList.Clear();
			held = false;
			mouse = Vector3.zero;
		}
	}
}
