// Stand-in of the Unity engine: immediate-mode GUI that draws nothing but records each element
// (EngineHost.Gui) and delivers the clicks EngineHost.Click injects. Also GUIStyle, GUISkin, TouchScreenKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Records each GUI element instead of drawing it, with the clicked control resolved against
	/// the previous frame's records rather than Unity's live event handling.
	/// </summary>
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public bool wordWrap;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static bool changed;

		static List<GuiRecord> records = new List<GuiRecord>();
		// origin of the current group / scroll view / window, before the matrix
		internal static Vector2 origin;
		// screen clip of the current group / scroll view / window (null: whole screen)
		static Rect? clip;
		static readonly Stack<(Vector2, Rect?)> stack = new Stack<(Vector2, Rect?)>();
		static bool inWindow;
		static int clickIndex = -1;
		static Vector2 clickPoint;

		internal static void BeginFrame()
		{
			records = new List<GuiRecord>();
			matrix = Matrix4x4.identity;
			origin = Vector2.zero;
			clip = null;
			stack.Clear();
			inWindow = changed = false;
		}

		internal static void EndFrame()
		{
			EngineHost.gui = records;
			clickIndex = -1;
		}

		internal static void Reset()
		{
			BeginFrame();
			EndFrame();
			EngineHost.gui = new List<GuiRecord>();
			skin = null;
			TouchScreenKeyboard.open = null;
		}

		/// <summary>A click lands this frame: its target is chosen from the last frame's records.
		/// Window controls are on top; a window's own area eats the click; otherwise the first drawn wins.</summary>
		internal static void Press(float x, float y)
		{
			clickPoint = new Vector2(x, y);
			clickIndex = -1;
			int first = -1, window = -1;
			IList<GuiRecord> last = EngineHost.gui;
			for (int i = 0; i < last.Count; i++)
			{
				GuiRecord r = last[i];
				if (!r.Rect.Contains(clickPoint)) continue;
				bool clickable = r.Kind == "Button" || r.Kind == "Toggle";
				if (r.InWindow && clickable) { clickIndex = i; return; }
				if (r.Kind == "Window") window = i;
				else if (clickable && first < 0) first = i;
			}
			if (window < 0) clickIndex = first;
		}

		static Rect ToScreen(Rect r)
		{
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = matrix.MultiplyPoint3x4(new Vector3(origin.x + r.x + (i & 1) * r.width, origin.y + r.y + (i >> 1) * r.height, 0));
				x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
			}
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		static Rect? Clip(Rect r)
		{
			if (clip == null) return r;
			Rect c = clip.Value;
			float x0 = Math.Max(r.x, c.x), y0 = Math.Max(r.y, c.y), x1 = Math.Min(r.xMax, c.xMax), y1 = Math.Min(r.yMax, c.yMax);
			if (x1 <= x0 || y1 <= y0) return null;
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		/// <summary>Records an element; true when it is the clicked control of this frame.</summary>
		static bool Add(string kind, Rect rect, string text, Texture tex)
		{
			Rect? r = Clip(ToScreen(rect));
			if (r == null) return false;
			records.Add(new GuiRecord { Kind = kind, Rect = r.Value, Text = text, Texture = tex != null ? tex.name : null, InWindow = inWindow });
			return records.Count - 1 == clickIndex && r.Value.Contains(clickPoint);
		}

		static void Push(Rect area, Vector2 scroll)
		{
			stack.Push((origin, clip));
			clip = Clip(ToScreen(area)) ?? new Rect(0, 0, 0, 0);
			origin = new Vector2(origin.x + area.x - scroll.x, origin.y + area.y - scroll.y);
		}

		static void Pop()
		{
			(Vector2, Rect?) top = stack.Pop();
			origin = top.Item1;
			clip = top.Item2;
		}

		public static void Box(Rect position, string text) { Add("Box", position, text, null); }
		public static void Box(Rect position, Texture image) { Add("Box", position, null, image); }
		public static void Label(Rect position, string text) { Add("Label", position, text, null); }
		/// <summary>
		/// The style is ignored, so the record is the same as a plain label, while Unity draws the
		/// text with that style's font, colour, alignment and wrapping.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, text, null); }
		/// <summary>
		/// Returns true in the frame the press lands, for the control picked from the last frame's
		/// records. Unity's GUI.Button returns true only when the mouse is released over the
		/// button.
		/// </summary>
		public static bool Button(Rect position, string text) { return Add("Button", position, text, null); }
		public static bool Button(Rect position, Texture image) { return Add("Button", position, null, image); }
		public static void DrawTexture(Rect position, Texture image) { Add("DrawTexture", position, null, image); }
		/// <summary>
		/// The scale mode is ignored and the record keeps the whole rect, while Unity fits or crops
		/// the image inside it according to that mode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Add("DrawTexture", position, null, image); }

		/// <summary>
		/// Flips in the frame the press lands, not on release as Unity's toggle does.
		/// </summary>
		public static bool Toggle(Rect position, bool value, string text)
		{
			if (!Add("Toggle", position, text, null)) return value;
			changed = true;
			return !value;
		}

		public static void BeginGroup(Rect position) { Push(position, Vector2.zero); }
		public static void EndGroup() { Pop(); }

		/// <summary>Offsets its contents by -scrollPosition; returns the position kept inside the content.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
			Push(position, scrollPosition);
			return scrollPosition;
		}
		public static void EndScrollView() { Pop(); }

		/// <summary>Calls func(id) at once; its controls are offset by the window and lie above everything else.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, null, image); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }

		static Rect Window(int id, Rect clientRect, WindowFunction func, string text, Texture image)
		{
			bool outer = inWindow;
			inWindow = true;
			Add("Window", clientRect, text, image);
			Push(clientRect, Vector2.zero);
			try { func(id); }
			finally { Pop(); inWindow = outer; }
			return clientRect;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x + GUI.origin.x, pivotPoint.y + GUI.origin.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable }

	/// <summary>The on-screen keyboard; EngineHost.TypeText types into the open one.</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;
		public string text;
		public bool done;
		public bool active = true;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
		{
			open = new TouchScreenKeyboard { text = text ?? "" };
			return open;
		}
	}
}
