// Stand-in for the engine (UnityEngine.EventSystems): the event system's selected object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;

        // The scene's event system; one is made on first use.
        public static EventSystem current { get => s_Current ??= new EventSystem(); set => s_Current = value; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
