// Stand-in for Unity UI (UnityEngine.EventSystems): the current event system, and the host's pointer delivery
// (Tap, Swipe) that stands in for the input module's raycast: the named object is the one under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
        }

        private const int SwipeSteps = 6;

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }

        // Pointer pressed and released over go: enter, down, up, click, exit. False if go is not active.
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            var data = Press(go);
            Release(go, data);
            return true;
        }

        // Pointer pressed on go, moved by delta over SwipeSteps frames (EngineHost.Step between moves), released: no click.
        public static bool Swipe(GameObject go, Vector2 delta)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            var data = Press(go);
            for (var i = 1; i <= SwipeSteps; i++)
            {
                EngineHost.Step();
                // Equal steps: a delta of (60, 0) puts the pointer at pressPosition + (10, 0)
                // after the first step and at the full delta after step 6.
                data.position = data.pressPosition + delta * i / SwipeSteps;
                // Drag starts on the first move, however short; Unity's input module waits until
                // the pointer has passed the event system's drag threshold.
                if (!data.dragging && data.pointerDrag != null)
                {
                    BeginDrag(data);
                }
                if (data.dragging && data.pointerDrag != null)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
                }
            }
            EngineHost.Step();
            Release(go, data);
            return true;
        }

        private static PointerEventData Press(GameObject go)
        {
            var position = (Vector2)go.transform.position;
            var data = new PointerEventData(current)
            {
                button = PointerEventData.InputButton.Left,
                position = position,
                pressPosition = position,
                eligibleForClick = true
            };
            for (var t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
            var pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = pressed != null ? pressed : ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (data.pointerDrag != null)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }
            return data;
        }

        private static void BeginDrag(PointerEventData data)
        {
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            data.dragging = true;
            data.eligibleForClick = false;
            if (data.pointerPress != null && data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.pointerPress = null;
            }
        }

        private static void Release(GameObject go, PointerEventData data)
        {
            if (data.pointerPress != null)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            }
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (data.eligibleForClick && data.pointerPress != null && data.pointerPress == clickHandler)
            {
                ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            }
            // No drop event goes to the object under the pointer before end drag, unlike Unity's
            // input module.
            if (data.dragging && data.pointerDrag != null)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.dragging = false;
            data.pointerPress = null;
            data.pointerDrag = null;
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
        }
    }
}
