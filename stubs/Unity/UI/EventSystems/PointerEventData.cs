// Stand-in for Unity UI (UnityEngine.EventSystems): pointer state handed to pointer and drag handlers.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        // Screen pixels, origin bottom left.
        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }

        public InputButton button { get; set; }

        public bool dragging { get; set; }

        public bool eligibleForClick { get; set; }

        public GameObject pointerPress { get; set; }

        public GameObject pointerDrag { get; set; }
    }
}
