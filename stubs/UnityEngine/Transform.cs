// Stand-in for the Unity engine (UnityEngine): Transform, the object hierarchy and its maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 mPos;
		Quaternion mRot = Quaternion.identity;
		Vector3 mScale = Vector3.one;

		public Vector3 localPosition { get { return mPos; } set { mPos = value; } }
		// A zero quaternion becomes identity, as Unity normalizes what is set.
		public Quaternion localRotation { get { return mRot; } set { mRot = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }
		public Vector3 localEulerAngles { get { return mRot.eulerAngles; } set { mRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(mPos) : mPos; }
			set { mPos = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * mRot : mRot; }
			set { localRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// World scale here is the plain product of the local scales up the chain, and rotation is
		/// ignored. Unity works lossyScale out from the world matrix, so the results differ under
		/// rotation. Example: parent scale (2,1,1) with the child turned 90° about z gives (2,1,1)
		/// here, where Unity gives about (1,2,1).
		/// </summary>
		public Vector3 lossyScale { get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mScale) : mScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = mPos + mRot * Vector3.Scale(mScale, p);
			return mParent != null ? mParent.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (mParent != null) p = mParent.InverseTransformPoint(p);
			p = Quaternion.Inverse(mRot) * (p - mPos);
			return new Vector3(Div(p.x, mScale.x), Div(p.y, mScale.y), Div(p.z, mScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// Moves along the object's own axes.
		public void Translate(float x, float y, float z) { position += TransformDirection(new Vector3(x, y, z)); }

		// Like Unity, setting parent keeps the world position, rotation and scale.
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == mParent || (p != null && p.IsChildOf(this))) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (mParent != null) mParent.children.Remove(this);
			mParent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				mScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.RefreshTree(gameObject);
		}
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.mParent) if (t == p) return true; return false; }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		// A child by name, or by a path "a/b" below this transform; inactive children count too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
