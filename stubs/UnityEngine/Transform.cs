// Stand-in of the Unity engine: Transform. Keeps the world position, rotation and local scale;
// children follow their parent's moves (not its scale or rotation, except RotateAround).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 pos;
		internal Quaternion rot = Quaternion.identity;
		internal Vector3 scale = Vector3.one;
		internal Transform par;
		internal readonly List<Transform> kids = new List<Transform>();

		/// <summary>World position, stored as given; setting it moves the children by the same offset.</summary>
		public Vector3 position { get { return pos; } set { Shift(value - pos); pos = value; } }
		public Quaternion rotation { get { return rot; } set { rot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Transform GetChild(int index) { return kids[index]; }

		void Shift(Vector3 d)
		{
			pos += d;
			foreach (Transform k in kids) k.Shift(d);
		}

		/// <summary>Keeps the world position. A child of a prefab becomes part of the prefab.</summary>
		public Transform parent
		{
			get { return par; }
			set
			{
				if (value == par) return;
				if (par != null) par.kids.Remove(this);
				par = value;
				if (value == null) return;
				value.kids.Add(this);
				if (value.go.isPrefab) MakePrefab();
			}
		}

		void MakePrefab()
		{
			go.isPrefab = true;
			foreach (Transform k in kids) k.MakePrefab();
		}

		/// <summary>Along the object's own axes, like Unity's default Space.Self.</summary>
		public void Translate(float x, float y, float z) { Shift(rot * new Vector3(x, y, z)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			Shift(point + q * (pos - point) - pos);
			rot = q * rot;
		}
	}
}
