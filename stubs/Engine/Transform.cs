// Stand-in for the game engine's Transform and RectTransform: a real hierarchy with local and
// world position, rotation and scale. UI objects carry a RectTransform, whose rect follows its
// anchors and sizeDelta inside its parent's rect (the screen for a root).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] Transform m_Parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>The direct child of that name, or null.</summary>
		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>With worldPositionStays the object keeps its world pose under the new parent.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			Attach(parent);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
			gameObject.AwakeTree();
		}

		internal void Attach(Transform parent)
		{
			if (m_Parent != null)
			{
				m_Parent.children.Remove(this);
			}
			m_Parent = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
		}

		public Transform root
		{
			get { return m_Parent == null ? this : m_Parent.root; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, point) + m_LocalPosition;
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(p.x / m_LocalScale.x, p.y / m_LocalScale.y, p.z / m_LocalScale.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		/// <summary>With equal anchors the size is sizeDelta; stretched anchors add a share of the parent.</summary>
		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		/// <summary>The position against the anchors, which is the local position here.</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get
			{
				RectTransform parentRect = parent as RectTransform;
				Vector2 parentSize = parentRect != null ? parentRect.rect.size : new Vector2(Screen.width, Screen.height);
				float width = (m_AnchorMax.x - m_AnchorMin.x) * parentSize.x + m_SizeDelta.x;
				float height = (m_AnchorMax.y - m_AnchorMin.y) * parentSize.y + m_SizeDelta.y;
				// The rect is always centred on the local origin, as if the pivot were fixed at
				// (0.5, 0.5), where Unity offsets x and y by the pivot. For example, width 200 and
				// height 100 give (-100, -50, 200, 100).
				return new Rect(-width / 2, -height / 2, width, height);
			}
		}
	}
}
