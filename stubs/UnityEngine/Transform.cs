// Part of the stand-in for the Unity 4 engine: Transform (hierarchy, local and world placement).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self }

	public class Transform : Component
	{
		internal Transform parentTf;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTf == null ? localPos : parentTf.TransformPoint(localPos); }
			set { localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTf == null ? localRot : parentTf.rotation * localRot; }
			set { localRot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Keeps the world placement, as Unity 4.
		public Transform parent
		{
			get { return parentTf; }
			set
			{
				if (ReferenceEquals(value, parentTf))
					return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Attach(value);
				position = pos;
				rotation = rot;
				localScl = value == null ? scale : Divide(scale, value.lossyScale);
				gameObject.Propagate();
			}
		}
		public Transform root { get { return parentTf == null ? this : parentTf.root; } }
		public int childCount { get { return children.Count; } }

		internal void Attach(Transform parent)
		{
			if (parentTf != null)
				parentTf.children.Remove(this);
			parentTf = parent;
			if (parent != null)
				parent.children.Add(this);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTf == null ? p : parentTf.TransformPoint(p);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (parentTf != null)
				point = parentTf.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRot) * (point - localPos), localScl);
		}


		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		/// <summary>
		/// Space defines only Self here, so relativeTo can hold nothing else and is ignored; the
		/// stub has no Space.World, with which Unity rotates about world axes.
		/// </summary>
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			localRot = localRot * Quaternion.Euler(x, y, z);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		// Children by name path ("A/B"), inactive ones too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null)
					return null;
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public Transform GetChild(int index) { return children[index]; }
	}
}
