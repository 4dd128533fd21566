// Stand-in of the Unity engine: plain physics. Rigidbodies (mass 1) fall and are pushed out of
// axis-aligned box colliders (spheres count as boxes) along the shallowest axis, or upwards when
// they were already deep inside, with friction along the contact; collision and trigger messages on contact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		bool kinematic;
		[NonSerialized] internal Vector3 push;   // velocity change applied at the next physics step

		/// <summary>A kinematic body moves only by its transform.</summary>
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = Vector3.zero; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			push += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;

		/// <summary>World centre and half extents, scaled by the object's localScale.</summary>
		internal abstract void Box(out Vector3 c, out Vector3 half);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override void Box(out Vector3 c, out Vector3 half)
		{
			Vector3 s = transform.localScale;
			c = transform.position + Vector3.Scale(center, s);
			half = Vector3.Scale(size, s) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override void Box(out Vector3 c, out Vector3 half)
		{
			Vector3 s = transform.localScale;
			c = transform.position + Vector3.Scale(center, s);
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			half = new Vector3(r, r, r);
		}
	}

	public class Collision
	{
		/// <summary>The other object's collider.</summary>
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		internal Collision(Collider other) { collider = other; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		const float Touch = 0.01f;   // colliders this close count as touching
		const float Inside = 0.1f;   // overlap deeper than a step moves anything: the body grew or was put there
		const float Friction = 0.6f; // Unity's default dynamic friction
		internal static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();
		internal static HashSet<long> triggers = new HashSet<long>();

		/// <summary>One fixed step: move the bodies, push them out, send the collision and trigger messages.</summary>
		internal static void Step(float dt)
		{
			List<Collider> cols = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in EngineHost.objects)
				if (g.Live && g.activeSelf)
					foreach (Component c in g.comps)
					{
						if (c is Collider) cols.Add((Collider)c);
						else if (c is Rigidbody) bodies.Add((Rigidbody)c);
					}

			foreach (Rigidbody rb in bodies)
			{
				Vector3 v = rb.velocity + rb.push;
				rb.push = Vector3.zero;
				if (rb.isKinematic) continue;
				v += gravity * dt;
				Vector3 move = v * dt;
				rb.transform.position += move;
				foreach (Collider a in cols)
					if (a.go == rb.go && !a.isTrigger)
						foreach (Collider b in cols)
						{
							float[] d = b.isTrigger || Attached(b, rb) ? null : Depth(a, b);
							if (d == null || d[0] <= 0 || d[1] <= 0 || d[2] <= 0) continue;
							int i = d[0] < d[1] ? (d[0] < d[2] ? 0 : 2) : (d[1] < d[2] ? 1 : 2);
							float s = d[i + 3] >= 0 ? 1 : -1, depth = d[i];
							// Deep inside before its own move (it grew or was put there): out over the top.
							if (d[0] - Math.Abs(move.x) > Inside && d[1] - Math.Abs(move.y) > Inside && d[2] - Math.Abs(move.z) > Inside)
							{
								i = 1;
								s = 1;
								depth = d[1] + Math.Abs(d[4]) - d[4];
							}
							Vector3 n = new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0);
							rb.transform.position += n * depth;
							float into = Vector3.Dot(v, n);
							if (into >= 0) continue;
							v -= n * into;
							// Friction of Unity's default material: the speed along the contact loses at
							// most Friction times the speed that the contact took out along its normal.
							float along = v.magnitude;
							if (along > 0) v *= Math.Max(0f, 1 + Friction * into / along);
						}
				rb.velocity = v;
			}

			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			HashSet<long> trig = new HashSet<long>();
			List<Collider[]> enter = new List<Collider[]>(), exit = new List<Collider[]>(), trigEnter = new List<Collider[]>();
			foreach (Rigidbody rb in bodies)
				foreach (Collider a in cols)
				{
					if (a.go != rb.go) continue;
					foreach (Collider b in cols)
					{
						if (Attached(b, rb)) continue;
						long k = Math.Min(a.id, b.id) * (1L << 32) + Math.Max(a.id, b.id);
						Collider[] pair = { a, b };
						float[] d = Depth(a, b);
						if (a.isTrigger || b.isTrigger)
						{
							if (d[0] > 0 && d[1] > 0 && d[2] > 0 && trig.Add(k) && !triggers.Contains(k)) trigEnter.Add(pair);
						}
						else if (d[0] > -Touch && d[1] > -Touch && d[2] > -Touch && (!rb.isKinematic || Dynamic(b))
							&& now.TryAdd(k, pair) && !contacts.ContainsKey(k))
							enter.Add(pair);
					}
				}
			foreach (KeyValuePair<long, Collider[]> p in contacts)
				if (!now.ContainsKey(p.Key)) exit.Add(p.Value);
			contacts = now;
			triggers = trig;
			foreach (Collider[] p in enter) Both("OnCollisionEnter", p, false);
			foreach (Collider[] p in exit) Both("OnCollisionExit", p, false);
			foreach (Collider[] p in trigEnter) Both("OnTriggerEnter", p, true);
		}

		/// <summary>Overlap on x, y, z (negative: the gap), then a's centre minus b's.</summary>
		static float[] Depth(Collider a, Collider b)
		{
			Vector3 ca, ha, cb, hb;
			a.Box(out ca, out ha);
			b.Box(out cb, out hb);
			Vector3 d = ca - cb;
			return new[] { ha.x + hb.x - Math.Abs(d.x), ha.y + hb.y - Math.Abs(d.y), ha.z + hb.z - Math.Abs(d.z), d.x, d.y, d.z };
		}

		static bool Attached(Collider c, Rigidbody rb)
		{
			for (Transform t = c.transform; t != null; t = t.par)
				if (t.go == rb.go) return true;
			return false;
		}

		static bool Dynamic(Collider c)
		{
			Rigidbody rb = c.go.rigidbody;
			return rb != null && !rb.isKinematic;
		}

		static void Both(string message, Collider[] p, bool trigger)
		{
			if (!p[0].go.Live || !p[1].go.Live || p[0].destroyed || p[1].destroyed) return;
			EngineHost.Send(p[0].go, message, trigger ? (object)p[1] : new Collision(p[1]), SendMessageOptions.DontRequireReceiver);
			EngineHost.Send(p[1].go, message, trigger ? (object)p[0] : new Collision(p[0]), SendMessageOptions.DontRequireReceiver);
		}
	}
}
