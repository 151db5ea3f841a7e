// Stand-in for the Unity engine's Transform and RectTransform: a parent/child tree with local position,
// rotation and scale, and world values computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 m_LocalPosition;
		public Quaternion m_LocalRotation = Quaternion.identity;
		public Vector3 m_LocalScale = Vector3.one;

		internal void Take(Transform o)
		{
			_parent = o._parent; children = o.children;
			m_LocalRotation = o.m_LocalRotation; m_LocalScale = o.m_LocalScale;
			LocalPos = o.m_LocalPosition;
			if (_parent != null) _parent.children[_parent.children.IndexOf(o)] = this;
			foreach (Transform c in children) c._parent = this;
		}

		public Vector3 localPosition { get { return LocalPos; } set { LocalPos = value; } }
		internal virtual Vector3 LocalPos { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// This enumerates a copy of the children, so reparenting during a foreach skips nothing.
		/// Unity walks the live child list by index instead.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		/// <summary>
		/// A root always gives 0 here, and SetSiblingIndex does nothing for a root. In Unity, root
		/// objects have their own order in the scene.
		/// </summary>
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
		public void SetSiblingIndex(int i) { if (_parent == null) return; _parent.children.Remove(this); _parent.children.Insert(Math.Min(i, _parent.children.Count), this); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			PlayerLoop.ChangeHierarchy(gameObject, () =>
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = p;
				if (p != null) p.children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		Vector3 ToParent(Vector3 p) { return LocalPos + m_LocalRotation * Vector3.Scale(m_LocalScale, p); }
		Vector3 FromParent(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - LocalPos);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}
		public Vector3 TransformPoint(Vector3 p) { Vector3 v = ToParent(p); return _parent == null ? v : _parent.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 p) { return FromParent(_parent == null ? p : _parent.InverseTransformPoint(p)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Vector3 position
		{
			get { return _parent == null ? LocalPos : _parent.TransformPoint(LocalPos); }
			set { LocalPos = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 euler) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Translate(Vector3 d) { position = position + rotation * d; }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition;
		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		/// <summary>As in Unity's layout, the local position follows the anchors and the parent's size; under no
		/// RectTransform it is the position given.</summary>
		internal override Vector3 LocalPos
		{
			get { Vector2 v = anchoredPosition + AnchorPoint(); return new Vector3(v.x, v.y, m_LocalPosition.z); }
			set { anchoredPosition = (Vector2)value - AnchorPoint(); m_LocalPosition.z = value.z; }
		}

		Vector2 ParentSize() { RectTransform p = parent as RectTransform; return p == null ? new Vector2(Screen.width, Screen.height) : p.rect.size; }
		Vector2 AnchorPoint()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return Vector2.zero;
			Vector2 ps = ParentSize(), pp = p.pivot;
			Vector2 a = new Vector2(Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
			return Vector2.Scale(a - pp, ps);
		}
		public Rect rect
		{
			get
			{
				Vector2 s = sizeDelta + Vector2.Scale(anchorMax - anchorMin, ParentSize());
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { Vector2 max = offsetMax; SetOffsets(value, max); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { Vector2 min = offsetMin; SetOffsets(min, value); }
		}
		void SetOffsets(Vector2 min, Vector2 max)
		{
			sizeDelta = max - min;
			anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
		}
		public void SetSizeWithCurrentAnchors(int axis, float size) { Vector2 s = sizeDelta; s[axis] = size - (anchorMax[axis] - anchorMin[axis]) * ParentSize()[axis]; sizeDelta = s; }
	}
}
