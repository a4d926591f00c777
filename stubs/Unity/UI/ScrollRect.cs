// Stand-in for Unity UI (UnityEngine.UI): a scroll view; dragging moves content (clamped, no inertia) and the
// normalized positions are read from and written to the content's place within the viewport.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private RectTransform m_Viewport;

        private Vector2 _velocity;
        private bool _dragging;
        private Vector2 _pointerStart;
        private Vector2 _contentStart;
        private Vector2 _prevPosition;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
        }

        public bool horizontal
        {
            get => m_Horizontal;
            set => m_Horizontal = value;
        }

        public bool vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        public Vector2 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public float horizontalNormalizedPosition
        {
            get => GetNormalizedPosition(0);
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => GetNormalizedPosition(1);
            set => SetNormalizedPosition(value, 1);
        }

        private RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        // World-space min and size of the viewport and the content along an axis.
        private bool Measure(int axis, out float viewMin, out float hidden, out float contentMin)
        {
            viewMin = hidden = contentMin = 0f;
            if (m_Content == null)
            {
                return false;
            }
            var corners = new Vector3[4];
            // Unity measures these bounds in the viewport's local space. This stub uses world
            // corners, which give the same ratios only while the viewport and content are not
            // rotated relative to each other.
            ViewRect.GetWorldCorners(corners);
            viewMin = corners[0][axis];
            var viewSize = corners[2][axis] - corners[0][axis];
            m_Content.GetWorldCorners(corners);
            contentMin = corners[0][axis];
            hidden = corners[2][axis] - corners[0][axis] - viewSize;
            return true;
        }

        private float GetNormalizedPosition(int axis)
        {
            if (!Measure(axis, out var viewMin, out var hidden, out var contentMin))
            {
                return 0f;
            }
            if (hidden <= 0.001f)
            {
                return viewMin > contentMin + 0.001f ? 1f : 0f;
            }
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (!Measure(axis, out var viewMin, out var hidden, out var contentMin))
            {
                return;
            }
            var offset = viewMin - value * hidden - contentMin;
            if (Mathf.Abs(offset) < 0.001f)
            {
                return;
            }
            var position = m_Content.anchoredPosition;
            position[axis] += offset / ParentScale(axis);
            m_Content.anchoredPosition = position;
        }

        private float ParentScale(int axis)
        {
            var scale = m_Content.parent != null ? m_Content.parent.lossyScale[axis] : 1f;
            return Mathf.Approximately(scale, 0f) ? 1f : scale;
        }

        public void StopMovement() => _velocity = Vector2.zero;

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                _velocity = Vector2.zero;
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            _pointerStart = eventData.position;
            _contentStart = _prevPosition = m_Content.anchoredPosition;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            // Unity converts the pointer into the viewport's local space through the event camera.
            // This stub instead divides the screen-pixel delta by the world scale of the content's
            // parent.
            var moved = eventData.position - _pointerStart;
            var position = m_Content.anchoredPosition;
            if (m_Horizontal)
            {
                position.x = _contentStart.x + moved.x / ParentScale(0);
            }
            if (m_Vertical)
            {
                position.y = _contentStart.y + moved.y / ParentScale(1);
            }
            m_Content.anchoredPosition = position;
            // Unity's default Elastic movement lets content overshoot and spring back. This stub
            // always clamps both axes, including one that cannot be dragged.
            for (var axis = 0; axis < 2; axis++)
            {
                var normalized = GetNormalizedPosition(axis);
                if (normalized < 0f || normalized > 1f)
                {
                    SetNormalizedPosition(Mathf.Clamp01(normalized), axis);
                }
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                _dragging = false;
            }
        }

        // Velocity is measured frame to frame while dragging; without inertia it drops to zero once the drag ends.
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            var position = m_Content.anchoredPosition;
            var deltaTime = Time.unscaledDeltaTime;
            if (!_dragging)
            {
                _velocity = Vector2.zero;
            }
            else if (deltaTime > 0f)
            {
                // With inertia on, Unity eases velocity toward this value by ten times the frame
                // time; this stub stores the raw value.
                _velocity = (position - _prevPosition) / deltaTime;
            }
            _prevPosition = position;
        }

        protected override void OnDisable()
        {
            _dragging = false;
            _velocity = Vector2.zero;
            base.OnDisable();
        }
    }
}
