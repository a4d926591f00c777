// Stand-in for Unity UI (UnityEngine.EventSystems): data handed to UI event handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
