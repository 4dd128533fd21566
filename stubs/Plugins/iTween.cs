// Stand-in of the iTween plug-in: move, scale and AudioSource volume tweens over scaled time, with easing,
// delay, Stop and an oncomplete message.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One tween, a component on the tweened object that removes itself when done or stopped.</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutCubic, spring }

	static readonly List<iTween> tweens = new List<iTween>();

	string type;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	bool started, done;
	Vector3 from, to;
	AudioSource source;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Keys: position or x/y/z, time, delay, easetype, oncomplete, oncompletetarget, oncompleteparams.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	/// <summary>Keys: scale or x/y/z, and the ones of MoveTo.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	/// <summary>Sets the given scale now and tweens back to the current one.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 end = target.transform.localScale;
		target.transform.localScale = Target(args, "scale", end);
		Hashtable a = (Hashtable)args.Clone();
		a["scale"] = end;
		Launch(target, "scale", a);
	}

	/// <summary>Keys: audiosource (default: the target's own), volume, and the ones of MoveTo.</summary>
	public static void AudioTo(GameObject target, Hashtable args)
	{
		Launch(target, "audio", args);
	}

	/// <summary>Moves a step towards position, to get there in about time seconds; called every frame.</summary>
	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		Transform t = target.transform;
		float k = time > 0 ? Math.Min(1f, Time.deltaTime / time) : 1f;
		t.position = t.position + (position - t.position) * k;
	}

	/// <summary>Removes the object's tweens without completing them.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in tweens.ToArray())
			if (t != null && t.gameObject == target)
				t.Dispose();
	}

	static void Launch(GameObject target, string type, Hashtable args)
	{
		tweens.RemoveAll(t => t == null);
		iTween tw = (iTween)target.AddComponent(typeof(iTween));
		tw.type = type;
		tw.args = args;
		tw.time = Number(args, "time", 1f);
		tw.delay = Number(args, "delay", 0f);
		object e = args["easetype"];
		tw.ease = e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e, true) : e != null ? (EaseType)e : EaseType.linear;
		tweens.Add(tw);
	}

	static float Number(Hashtable args, string key, float def)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : def;
	}

	/// <summary>args[key] if given, else current with x/y/z replaced where given.</summary>
	static Vector3 Target(Hashtable args, string key, Vector3 current)
	{
		if (args.Contains(key))
			return (Vector3)args[key];
		return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
	}

	void Update()
	{
		if (done)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started && !Begin())
			return;
		if (elapsed - delay < time - 0.0001f)
		{
			Apply(Ease((elapsed - delay) / time));
			return;
		}
		Apply(1f);
		Dispose();
		object method = args["oncomplete"];
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		if (method is string && target != null)
		{
			if (args.Contains("oncompleteparams"))
				target.SendMessage((string)method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else
				target.SendMessage((string)method, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Takes the start values and ends the object's other running tweens of this type.</summary>
	bool Begin()
	{
		started = true;
		foreach (iTween t in tweens.ToArray())
			if (t != this && t != null && t.started && !t.done && t.type == type && t.gameObject == gameObject)
				t.Dispose();
		if (type == "move")
		{
			from = transform.position;
			to = Target(args, "position", from);
		}
		else if (type == "scale")
		{
			from = transform.localScale;
			to = Target(args, "scale", from);
		}
		else
		{
			source = args["audiosource"] as AudioSource ?? (AudioSource)GetComponent(typeof(AudioSource));
			if (source == null)
			{
				Debug.Log("iTween Error: AudioTo requires an AudioSource.");
				Dispose();
				return false;
			}
			from = new Vector3(source.volume, 0, 0);
			to = new Vector3(Number(args, "volume", source.volume), 0, 0);
		}
		return true;
	}

	void Apply(float k)
	{
		Vector3 v = from + (to - from) * k;
		if (type == "move")
			transform.position = v;
		else if (type == "scale")
			transform.localScale = v;
		else
			source.volume = v.x;
	}

	float Ease(float t)
	{
		switch (ease)
		{
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			t -= 1;
			return t * t * t + 1;
		case EaseType.spring:
			return (float)((Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * Math.Pow(1 - t, 2.2) + t) * (1 + 1.2 * (1 - t)));
		default:
			return t;
		}
	}

	void Dispose()
	{
		done = true;
		tweens.Remove(this);
		Destroy(this);
	}
}
