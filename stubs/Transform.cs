// Stand-in for Unity's Transform: a parent, children, a position and a rotation about z. A child's world
// position is its parent's plus its own local one; rotation and scale do not carry over to children.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Vector3 localEuler;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays) {
			Vector3 world = position;
			Vector3 euler = eulerAngles;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) {
				position = world;
				eulerAngles = euler;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Looks at the direct children only.
		public Transform FindChild(string name) {
			return children.Find(t => !t.destroyed && t.gameObject.name == name);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles {
			get {
				Vector3 e = parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler;
				return new Vector3(Repeat(e.x), Repeat(e.y), Repeat(e.z));
			}
			set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 up {
			get {
				float z = eulerAngles.z * Mathf.Deg2Rad;
				return new Vector3(-(float)Math.Sin(z), (float)Math.Cos(z), 0);
			}
		}

		static float Repeat(float angle) {
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}
	}
}
