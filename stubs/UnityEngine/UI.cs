// Stand-in for the engine's UI: UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems
// (IPointerClickHandler, PointerEventData, EventSystem), UnityEngine.UI (Graphic, Text, Image, Selectable, Button,
// Toggle) and CanvasGroup. Nothing is drawn; player/ clicks by invoking onClick, flipping isOn or calling OnPointerClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.RemoveAll(c => c == call); }
		public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.RemoveAll(c => c == call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		/// <summary>
		/// A graphic's object always has a RectTransform, as the engine's Graphic requires one.
		/// </summary>
		public RectTransform rectTransform { get { gameObject.UseRectTransform(); return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool m_IsOn;

		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

		/// <summary>
		/// Setting a different value calls onValueChanged with it.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts { get; set; } = true;
	}
}
