// Stand-in for Unity's Transform: a plain replacement keeping the parent/child hierarchy and the
// local position, rotation and scale, from which world values are worked out on request.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform))
			{
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.ActiveChanged(gameObject, wasActive);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>
		/// Finds a child by name, or by a path of names separated by "/".
		/// </summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// The local scales are multiplied axis by axis, so parent rotations are ignored, whereas
		/// Unity's lossyScale takes them into account.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				for (Transform t = parentTransform; t != null; t = t.parentTransform)
				{
					s = Vector3.Scale(s, t.localScl);
				}
				return s;
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return localToWorldMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(point);
		}

		public void Rotate(Vector3 eulers)
		{
			localRot = localRot * Quaternion.Euler(eulers);
		}
	}
}
