// Stands in for the Unity engine's UI, events, pointer events and TextMesh Pro, with the members
// that the game's scripts call. Nothing is drawn: the player prints what these hold.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// Holds the listeners, colours and texts of UI objects; a copied Button keeps every listener,
	/// including those added with AddListener, unlike Unity, where Instantiate drops listeners
	/// added at run time.
	/// </summary>
	public delegate void UnityAction();

	public class UnityEvent
	{
		internal List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction l_listener in m_listeners.ToArray())
			{
				l_listener();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Button : Component
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		internal override Component Copy()
		{
			Button l_copy = (Button)base.Copy();
			l_copy.onClick = new ButtonClickedEvent();
			l_copy.onClick.m_listeners.AddRange(onClick.m_listeners);
			return l_copy;
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text = "";
		public float fontSize = 36f;
		public UnityEngine.Color outlineColor;
	}
}
