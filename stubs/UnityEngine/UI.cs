// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): graphics keep what
// is set on them; a press reaches the pointer handlers of the object it is made on (see PlayerLoop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct UIVertex { public Vector3 position; public Color32 color; public Vector2 uv0; }
}

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase CloneFor(Func<object, object> remap);
		internal static Delegate Retarget(Delegate d, Func<object, object> remap)
		{
			object target = d.Target == null ? null : remap(d.Target);
			return target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) { calls.Add(a); }
		public void RemoveListener(UnityAction a) { calls.Remove(a); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
		/// <summary>Listeners on objects of a cloned tree call the clone's own objects, as persistent calls do.</summary>
		internal override UnityEventBase CloneFor(Func<object, object> remap)
		{
			UnityEvent e = new UnityEvent();
			foreach (UnityAction a in calls) e.calls.Add((UnityAction)Retarget(a, remap));
			return e;
		}
	}

	public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public GameObject pointerPress;
	}
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class VertexHelper
	{
		/// <summary>
		/// This stub holds no vertices, so Clear has nothing to empty, whereas Unity's VertexHelper
		/// clears the vertices and indices it has collected.
		/// </summary>
		public void Clear() { }
	}

	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material m_Material;
		static Material defaultMaterial;
		/// <summary>Like Unity's, an image without a material of its own draws with the default UI material.</summary>
		public virtual Material material
		{
			get { return m_Material ?? defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default"))); }
			set { m_Material = value; }
		}
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }
		protected virtual void OnPopulateMesh(Mesh m) { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
		/// <summary>
		/// These calls do nothing here, and OnPopulateMesh is never called, whereas Unity marks the
		/// graphic for a rebuild and then regenerates its mesh.
		/// </summary>
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public bool supportRichText = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		float m_FillAmount = 1;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Mask : MonoBehaviour { public bool showMaskGraphic = true; }

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool horizontal, vertical = true;
		[SerializeField] Vector2 m_Position = new Vector2(0, 1);
		public float horizontalNormalizedPosition { get { return m_Position.x; } set { SetPosition(0, value); } }
		public float verticalNormalizedPosition { get { return m_Position.y; } set { SetPosition(1, value); } }
		public Vector2 normalizedPosition { get { return m_Position; } set { SetPosition(0, value.x); SetPosition(1, value.y); } }

		/// <summary>Moves the content on one axis: at 0 its bottom (left) is at the view's, at 1 its top (right).</summary>
		void SetPosition(int axis, float value)
		{
			m_Position[axis] = value;
			if (content == null) return;
			Rect view = ((RectTransform)transform).rect, c = content.rect;
			float hidden = c.size[axis] - view.size[axis];
			float min = (axis == 0 ? view.xMin : view.yMin) - value * hidden;
			Vector3 p = content.localPosition;
			p[axis] = min - (axis == 0 ? c.xMin : c.yMin);
			content.localPosition = p;
		}
	}

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;
		public void OnPointerClick(PointerEventData e) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}
}
