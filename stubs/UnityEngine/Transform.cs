// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, a real hierarchy with local and world space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			SetParentQuiet(p, worldPositionStays);
			bool now = gameObject.activeInHierarchy;
			if (was && !now) Engine.Deactivate(gameObject);
			if (!was && now) Engine.Activate(gameObject);
		}

		/// <summary>
		/// Nothing stops a transform from being parented to itself or to one of its descendants;
		/// Unity refuses that.
		/// </summary>
		internal void SetParentQuiet(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = p;
			if (p != null) p.children.Add(this);
			// Only the world position and rotation are kept; Unity also adjusts localScale to keep
			// the world scale.
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		internal void CopyLocal(Transform to)
		{
			to.localPosition = localPosition;
			to.localRotation = localRotation;
			to.localScale = localScale;
		}

		internal void ReplaceWith(Transform t)
		{
			CopyLocal(t);
			t.parentValue = parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = t;
			foreach (Transform child in children)
			{
				child.parentValue = t;
				t.children.Add(child);
			}
		}

		public Transform root
		{
			get { return parentValue == null ? this : parentValue.root; }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentValue == null ? p : parentValue.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentValue == null ? point : parentValue.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public int GetSiblingIndex()
		{
			// A root transform gives 0 here; Unity gives its index among the scene's root objects.
			return parentValue == null ? 0 : parentValue.children.IndexOf(this);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			// The value is read from localPosition whatever the anchors are, while Unity measures
			// it from the anchor reference point; the two agree only in cases such as centred
			// anchors and a centred pivot.
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// Bottom left, top left, top right, bottom right, around the pivot at the centre (Unity's default).
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Vector2 half = Size() * 0.5f;
			fourCornersArray[0] = TransformPoint(new Vector3(-half.x, -half.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(-half.x, half.y, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(half.x, half.y, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(half.x, -half.y, 0f));
		}

		// The part of the parent's rect between the anchors, plus sizeDelta; without a RectTransform parent, sizeDelta.
		Vector2 Size()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return sizeDelta;
			Vector2 parentSize = p.Size();
			return new Vector2(parentSize.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, parentSize.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
		}
	}
}
