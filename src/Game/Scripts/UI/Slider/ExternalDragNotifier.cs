/*
 * Passes drags from a UI element inside one scroll view on to another drag receiver, but only
 * along the axis set by _mode. On the first drag movement it locks the gesture to vertical or
 * horizontal. If the lock matches the mode, the drag goes to the receiver, this element's own
 * scroller is held at its cached position, and its click trigger and button are disabled so the
 * swipe is not taken as a press. Ending the drag always notifies the receiver, clears the lock and
 * re-enables click input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Scripts.UI.Slider
{
    public class ExternalDragNotifier : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private float _threshold = 10f;
        [SerializeField] private Object _target;
        [SerializeField] private EventTrigger _trigger;
        [SerializeField] private Button _button;
        [SerializeField] private DragMode _mode;
        [SerializeField] private ScrollRect _selfScroller;

        private object _receiver;
        private float _cachedPosition;
        private bool _scrollingHorizontal;
        private bool _scrollingVertical;
        private Vector2 _initialInput;
        private IBeginDragHandler _beginDragHandler;
        private IDragHandler _dragHandler;
        private IEndDragHandler _endDragHandler;

        /// <summary>
        /// Accepts only an object that implements all three drag interfaces; for any other object
        /// Receiver reads null. Awake fills it from the serialized _target.
        /// </summary>
        public object Receiver
        {
            get => _receiver;
            set
            {
                _receiver = value;
                _beginDragHandler = _receiver as IBeginDragHandler;
                _dragHandler = _receiver as IDragHandler;
                _endDragHandler = _receiver as IEndDragHandler;

                if (_beginDragHandler == null || _dragHandler == null || _endDragHandler == null)
                    _receiver = null;
            }
        }

        /// <summary>
        /// Reads and writes the self scroller's axis opposite to _mode, so a forwarded horizontal
        /// drag pins the scroller's vertical position, and a forwarded vertical drag pins its
        /// horizontal one. With no scroller it reads 0 and ignores writes.
        /// </summary>
        private float NormalizedPosition
        {
            get
            {
                if (!_selfScroller) return 0;
                switch (_mode)
                {
                    case DragMode.Horizontal:
                        return _selfScroller.verticalNormalizedPosition;
                    case DragMode.Vertical:
                        return _selfScroller.horizontalNormalizedPosition;
                    default:
                        return 0;
                }
            }
            set
            {
                if (!_selfScroller) return;
                switch (_mode)
                {
                    case DragMode.Horizontal:
                        _selfScroller.verticalNormalizedPosition = value;
                        break;
                    case DragMode.Vertical:
                        _selfScroller.horizontalNormalizedPosition = value;
                        break;
                }
            }
        }

        private void Awake()
        {
            Receiver = _target;

            // Missing references fall back to components on the same object. Either one may still
            // be null, and every later use checks for that.
            if (!_trigger)
                _trigger = GetComponent<EventTrigger>();

            if (!_button)
                _button = GetComponent<Button>();
        }

        /// <summary>
        /// The start position is the reference point for the direction decision made in each later
        /// OnDrag.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Record initial input
            _initialInput = eventData.position;

            // Call begin drag
            _beginDragHandler.OnBeginDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // Determine scrolling direction
            var delta = eventData.position - _initialInput;

            // Start scrolling only if we are not switching directions with current drag,
            // so we ignore the other scroller from now on. (we could use 2 notifiers to support both)
            if (!_scrollingVertical && !_scrollingHorizontal)
            {
                // The larger component of the delta since the drag began fixes the direction; for
                // example, a delta of (30, 5) locks horizontal. Equal components lock nothing, so
                // the check runs again on the next drag event.
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
                {
                    _scrollingVertical = true;
                    _scrollingHorizontal = false; // To be sure other one is disabled
                    _cachedPosition = NormalizedPosition;
                }
                else if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    _scrollingHorizontal = true;
                    _scrollingVertical = false;
                    _cachedPosition = NormalizedPosition;
                }
            }

            // Disable trigger and button and send drag notification if scrolling
            if (_mode == DragMode.Horizontal && _scrollingHorizontal ||
                _mode == DragMode.Vertical && _scrollingVertical)
            {
                _dragHandler.OnDrag(eventData);

                // Since we are not actually dragging there is no scrolling on the scroll view,
                // but we want to keep the scroller position, cache it and apply here to keep scroll position fixed.
                NormalizedPosition = _cachedPosition;

                // Keeping the trigger and button disabled for the rest of the gesture stops the
                // pointer release from counting as a click on this element.
                if (_trigger) _trigger.enabled = false;
                if (_button) _button.interactable = false;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            _endDragHandler.OnEndDrag(eventData);
            // Clearing both flags lets the next drag choose its direction afresh.
            _scrollingHorizontal = false;
            _scrollingVertical = false;

            if (_trigger) _trigger.enabled = true;
            if (_button) _button.interactable = true;
        }

        private void OnTargetChanged()
        {
            _beginDragHandler = _target as IBeginDragHandler;
            _dragHandler = _target as IDragHandler;
            _endDragHandler = _target as IEndDragHandler;

            if (_beginDragHandler == null || _dragHandler == null || _endDragHandler == null)
            {
                Debug.LogError(_target.name + " needs to implement all drag handler interfaces!");
                _target = null;
            }
        }
    }
}
