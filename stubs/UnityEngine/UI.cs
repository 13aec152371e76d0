// Stand-in for Unity's UI and event system (Button, Image, ExecuteEvents): nothing is drawn or clicked by a pointer; plain, for this game's code to run; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite overrideSprite { get; set; }
	}

	public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			internal void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		Image img;
		public Image image { get { return img ?? (img = GetComponent<Image>()); } set { img = value; } }
		public void OnPointerClick(EventSystems.PointerEventData eventData)
		{
			if (isActiveAndEnabled) onClick.Invoke();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(EventSystem))) if (((EventSystem)o).isEnabled) return (EventSystem)o;
				return null;
			}
		}
	}

	public abstract class BaseEventData
	{
		protected BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }

		// Calls the function on each component of the object that handles the event; true when one did.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in target.comps.ToArray())
			{
				if (!(c is T) || (c is Behaviour && !((Behaviour)c).isEnabled)) continue;
				functor((T)(object)c, eventData);
				any = true;
			}
			return any;
		}
	}
}
