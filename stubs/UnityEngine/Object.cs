// Stand-in of the Unity engine: Object, the base of scene objects, components and assets,
// with Unity's fake null (a destroyed Object compares equal to null), Destroy and Instantiate.
namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public Object() { }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		/// <summary>Destroyed at the end of the frame (a GameObject with its children and components).</summary>
		public static void Destroy(Object obj) { if (!Dead(obj)) EngineHost.pendingDestroy.Add(obj); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return EngineHost.Clone((GameObject)original);
			if (original is Component)
			{
				Component c = (Component)original;
				return EngineHost.Clone(c.gameObject).comps[c.gameObject.comps.IndexOf(c)];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.id = ++nextId;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}
	}
}
