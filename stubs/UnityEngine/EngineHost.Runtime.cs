// Stand-in of the Unity engine: the runtime part of the host (scenes, prefabs, the frame loop,
// magic methods, SendMessage, coroutines, Destroy, Instantiate). Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>Where Debug.Log, LoadLevel, OpenURL and exceptions print.</summary>
		public static Action<string> Output = Console.WriteLine;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static string pendingLevel;
		internal static bool makingPrefab;
		static List<MonoBehaviour> awakeLater;   // not null while a scene is being built
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static double fixedTime;
		static bool afterGui;

		public static string CurrentScene { get; private set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		/// <summary>Scene objects alive, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.Live).ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }
		public static GameObject FindPrefab(string path) { GameObject g; return prefabs.TryGetValue(path, out g) ? g : null; }

		/// <summary>A GameObject kept out of the scene: no messages, no physics; Instantiate makes scene copies.</summary>
		public static GameObject CreatePrefab(string name)
		{
			makingPrefab = true;
			try { return new GameObject(name); }
			finally { makingPrefab = false; }
		}

		/// <summary>Destroys every scene object (OnDisable, OnDestroy), then builds the scene; Awake
		/// (and OnEnable) of its behaviours run after the build, in creation order.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Output("Level '" + name + "' couldn't be loaded");
				return;
			}
			pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (g.Live) DestroyNow(g);
			DestroyPending();
			Compact();
			CurrentScene = name;
			awakeLater = new List<MonoBehaviour>();
			try { build(); }
			catch (Exception e) { LogException(e); }
			List<MonoBehaviour> wake = awakeLater;
			awakeLater = null;
			foreach (MonoBehaviour b in wake) Awake(b);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>One frame of 0.02 s (scaled by Time.timeScale).</summary>
		public static void Step()
		{
			Input.BeginFrame();
			afterGui = false;
			Time.frameCount++;
			Time.t += 0.02 * Time.timeScale;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.Runs)
				{
					b.started = true;
					IEnumerator r = Call(b, "Start") as IEnumerator;
					if (r != null) b.StartCoroutine(r);
				}
			for (fixedTime += 0.02 * Time.timeScale; fixedTime > 0.02 - 1e-9; fixedTime -= 0.02)
			{
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Time.inFixedStep = false;
				Physics.Step(Time.fixedDeltaTime);
			}
			Each("Update");
			Resume(false);
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			afterGui = true;
			Resume(true);
			DestroyPending();
			if (pendingLevel != null) LoadScene(pendingLevel);
			Input.EndFrame();
			Compact();
		}

		/// <summary>Every object destroyed without callbacks; time, input, GUI, scenes and prefabs cleared.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Concat(prefabs.Values))
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			prefabs.Clear();
			OpenedUrls.Clear();
			Physics.contacts.Clear();
			Physics.triggers.Clear();
			Physics.gravity = new Vector3(0, -9.81f, 0);
			RenderSettings.skybox = null;
			pendingLevel = CurrentScene = null;
			awakeLater = null;
			Time.t = fixedTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			afterGui = false;
			Input.Reset();
			GUI.Reset();
		}

		// ---- behaviours and messages ----

		/// <summary>The most derived method of that name with at most one parameter, at any access level.</summary>
		static MethodInfo Find(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		/// <summary>Calls the method if the behaviour has it; exceptions are printed. Returns what it returned.</summary>
		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (Exception e) { LogException(e); return null; }
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in go.comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Find(c.GetType(), name) != null)
				{
					found = true;
					Call((MonoBehaviour)c, name, arg);
				}
			if (!found && options == SendMessageOptions.RequireReceiver) Output("SendMessage " + name + " has no receiver!");
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.Runs) Call(b, name);
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Output("Exception: " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " " + where : ""));
		}

		/// <summary>A component was added to a GameObject: Awake now, or after the scene's build.</summary>
		internal static void Created(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.go.isPrefab) return;
			if (awakeLater != null) awakeLater.Add(b);
			else Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || !b.go.Live || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.go.activeSelf && b.go.Live && !b.destroyed) Call(b, "OnEnable");
		}

		// ---- coroutines ----

		/// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
		internal static void Advance(Coroutine co)
		{
			try
			{
				if (Object.Dead(co.owner) || !co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e);
				co.done = true;
				return;
			}
			object w = co.routine.Current;
			if (w is IEnumerator) w = co.owner.StartCoroutine((IEnumerator)w);
			co.wait = w;
			co.frame = Time.frameCount;
			co.late = afterGui;
			if (w is WaitForSeconds) co.until = Time.t + ((WaitForSeconds)w).seconds - 1e-6;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && Ready(co, endOfFrame)) Advance(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame && (co.frame < Time.frameCount || !co.late);
			if (endOfFrame || co.frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.t >= co.until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		// ---- destroy and instantiate ----

		/// <summary>Destroys the pending objects, and those their callbacks destroy meanwhile.</summary>
		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (o is GameObject) DestroyNow((GameObject)o);
				else if (o is Component) DestroyNow((Component)o);
				else o.destroyed = true;
			}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed || g.dying) return;
			g.dying = true;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken && b.enabled && g.activeSelf) Call(b, "OnDisable");
			}
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy");
			foreach (Transform k in g.tf.kids.ToArray()) DestroyNow(k.go);
			foreach (Component c in g.comps) c.destroyed = true;
			g.destroyed = true;
			if (g.tf.par != null) g.tf.par.kids.Remove(g.tf);
		}

		static void DestroyNow(Component c)
		{
			if (c.destroyed || c is Transform) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && c.go.activeSelf) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.go.comps.Remove(c);
			c.destroyed = true;
		}

		static void Compact()
		{
			objects.RemoveAll(g => !g.Live);
			behaviours.RemoveAll(b => b.destroyed || b.go.isPrefab);
			routines.RemoveAll(co => co.done || Object.Dead(co.owner));
		}

		/// <summary>A scene copy of the object with its children and components; references to the
		/// original's own objects point to the copies. Awake runs on the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> from = new List<Component>(), to = new List<Component>();
			GameObject copy = CopyTree(original, null, map, from, to);
			copy.name = original.name + "(Clone)";
			for (int i = 0; i < from.Count; i++) CopyFields(from[i], to[i], map);
			foreach (Component c in to) Created(c);
			return copy;
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, Object> map, List<Component> from, List<Component> to)
		{
			GameObject g = new GameObject(s.name);
			g.tag = s.tag;
			g.activeSelf = s.activeSelf;
			g.tf.pos = s.tf.pos;
			g.tf.rot = s.tf.rot;
			g.tf.scale = s.tf.scale;
			g.tf.par = parent;
			if (parent != null) parent.kids.Add(g.tf);
			map[s] = g;
			map[s.tf] = g.tf;
			foreach (Component c in s.comps)
				if (!(c is Transform) && !c.destroyed)
				{
					Component d = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(d);
					map[c] = d;
					from.Add(c);
					to.Add(d);
				}
			foreach (Transform k in s.tf.kids) CopyTree(k.go, g.tf, map, from, to);
			return g;
		}

		/// <summary>Copies what Unity would serialize: the game's public fields of value, string, Object or
		/// array type; all fields of the engine's own components except the [NonSerialized] ones.</summary>
		static void CopyFields(Component a, Component b, Dictionary<object, Object> map)
		{
			if (a is Behaviour) ((Behaviour)b).enabled = ((Behaviour)a).enabled;
			for (Type t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || f.IsPublic)) continue;
					object v = f.GetValue(a);
					if (v is Array)
					{
						Array arr = (Array)((Array)v).Clone();
						for (int i = 0; i < arr.Length; i++)
							if (arr.GetValue(i) is Object) arr.SetValue(Remap((Object)arr.GetValue(i), map), i);
						v = arr;
					}
					else if (v is Object) v = Remap((Object)v, map);
					else if (!engine && v != null && !(v is string) && !f.FieldType.IsValueType) continue;
					f.SetValue(b, v);
				}
			}
		}

		static Object Remap(Object o, Dictionary<object, Object> map)
		{
			Object m;
			return map.TryGetValue(o, out m) ? m : o;
		}
	}
}
