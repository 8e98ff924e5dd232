// Stand-in for the Unity engine's Transform (the real engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// World values compose translation and rotation only: position = parent.position + localPosition.
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		Transform mParent;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		/// <summary>
		/// localScale enters no world value in this stub, whereas Unity scales each child's offset
		/// and world scale by its parents' scales.
		/// </summary>
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent)) return;
				bool was = go.activeInHierarchy;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Attach(value);
				position = pos;
				rotation = rot;
				EngineHost.ActiveChanged(go, was);
			}
		}

		internal void Attach(Transform newParent)
		{
			if ((object)mParent != null) mParent.children.Remove(this);
			mParent = newParent;
			if ((object)newParent != null) newParent.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children) if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
