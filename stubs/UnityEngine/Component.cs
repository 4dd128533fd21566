// Stand-in of the Unity engine: Component, Behaviour, MonoBehaviour and coroutines
// (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tf; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string tag) { return go.tag == tag; }
		public Component GetComponent(Type type) { return go.GetComponent(type); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool on = true;

		/// <summary>Setting it calls OnEnable/OnDisable (once awake, on an active object).</summary>
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && go.activeSelf && go.Live) EngineHost.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Enabled, awake, on an active scene object: gets Start, Update, FixedUpdate, OnGUI.</summary>
		internal bool Runs { get { return awoken && enabled && go.activeSelf && go.Live && !destroyed; } }

		/// <summary>Runs the routine to its first yield now, the rest as its yields allow.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			EngineHost.routines.Add(co);
			EngineHost.Advance(co);
			return co;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;      // what it yielded
		internal double until;     // for WaitForSeconds
		internal int frame;        // frame of the yield
		internal bool late, done;  // yielded after the frame's OnGUI; finished
	}
}
