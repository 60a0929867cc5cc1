// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system and the pointer events that UI components take.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		// The event system last enabled, as in Unity.
		public static EventSystem current { get; set; }

		// The stand-in lays out no UI, so no pointer is ever over a UI object: taps reach the game.
		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this) current = null;
		}
	}

	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
