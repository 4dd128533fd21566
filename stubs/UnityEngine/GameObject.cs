// Stand-in of the Unity engine: GameObject, a named, tagged holder of components in the scene
// (or, when made by EngineHost.CreatePrefab, a prefab kept out of it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal readonly Transform tf;
		internal bool isPrefab, dying;
		internal bool activeSelf = true;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isPrefab = EngineHost.makingPrefab;
			tf = new Transform();
			Attach(tf);
			if (!isPrefab) EngineHost.objects.Add(this);
		}

		internal bool Live { get { return !destroyed && !isPrefab; } }

		/// <summary>Setting it calls OnEnable/OnDisable of the enabled behaviours.</summary>
		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value) return;
				activeSelf = value;
				foreach (Component c in comps.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled && Live) EngineHost.Call(b, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public Transform transform { get { return tf; } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour) EngineHost.behaviours.Add((MonoBehaviour)c);
		}

		/// <summary>Awake and OnEnable run at once (after the scene's build while one is being built).</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Created(c);
			return c;
		}

		/// <summary>The first component of that type, base type or interface.</summary>
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>The first active scene object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.objects)
				if (g.Live && g.activeSelf && g.name == name) return g;
			return null;
		}

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.Send(this, methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.Send(this, methodName, value, options); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
