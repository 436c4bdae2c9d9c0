// Stand-in for UnityEngine.EventSystems' EventSystem (not Unity's code): one instance that always exists, with
// nothing selected and no pointer over any UI object (the host clicks buttons by name instead).
namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();

		public GameObject currentSelectedGameObject;

		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
