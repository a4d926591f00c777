/*
 * Abstract base for press animations on a ButtonElement. In Awake it resolves its references, then
 * subscribes to the button's pointer-down and pointer-up events (OnDestroy unsubscribes). Those
 * events are routed to the DownAnimation and UpAnimation hooks, which subclasses override. A press
 * is passed on only while State is Idle, and a release only while State is Down.
 */
using RalriNex.Behaviours.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Views.Elements
{
    public abstract class ShadowedButtonClickAnimationBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Hidden in the Inspector. Initialize fills it from the ButtonElement on the same
        /// GameObject when it is unset, which must happen before Awake subscribes to its events.
        /// </summary>
        [SerializeField] [HideInInspector] ButtonElement _button = null;
        [SerializeField] Image _buttonImage = null;
        [SerializeField] Vector2 _movement = default;
        [SerializeField] Color _defaultColor = default;
        [SerializeField] Color _pressedColor = default;
        [SerializeField] bool HasShadow = false;
        [SerializeField] RectTransform _shadowImage = null;
        [SerializeField] Vector2 _shadowMovement = default;

        ButtonAnimationState _state = ButtonAnimationState.Idle;

        public enum ButtonAnimationState
        {
            Idle = 0,
            AnimatingDown = 1,
            Down = 2,
            AnimatingUp = 3
        }
        public ButtonAnimationState State => _state;

        protected virtual void Awake()
        {
            Initialize();
            _button.PointerDown += OnDown;
            _button.PointerUp += OnUp;
        }

        protected virtual void OnDestroy()
        {
            _button.PointerDown -= OnDown;
            _button.PointerUp -= OnUp;
        }

        protected virtual void DownAnimation()
        {
            _state = ButtonAnimationState.Down;
            _buttonImage.color = _pressedColor;
            _buttonImage.rectTransform.anchoredPosition += _movement;
            if (HasShadow) _shadowImage.anchoredPosition += _shadowMovement;
        }

        protected virtual void UpAnimation()
        {
            _state = ButtonAnimationState.Idle;
            _buttonImage.color = _defaultColor;
            _buttonImage.rectTransform.anchoredPosition -= _movement;
            if (HasShadow) _shadowImage.anchoredPosition -= _shadowMovement;
        }

        public virtual void OnDown(UnityEngine.EventSystems.PointerEventData e)
        {
            if (State != ButtonAnimationState.Idle)
            {
                return;
            }

            DownAnimation();
        }

        public virtual void OnUp(UnityEngine.EventSystems.PointerEventData e)
        {
            if (State == ButtonAnimationState.AnimatingDown)
            {
                return;
            }

            if (State != ButtonAnimationState.Down)
            {
                return;
            }

            UpAnimation();
        }

        private void OnButtonColorSet(Color main, Color shadow)
        {
            _defaultColor = main;
            _pressedColor = main;
            _buttonImage.color = main;
        }

        /// <summary>
        /// Fills unset button and image references from this GameObject. A missing shadow image is
        /// only logged, in green, with this component as the log context so that selecting the
        /// message highlights the object.
        /// </summary>
        private void Initialize()
        {
            if (!_button)
            {
                _button = GetComponent<ButtonElement>();
            }

            if (!_buttonImage)
            {
                _buttonImage = GetComponent<Image>();
            }

            if (!_shadowImage)
            {
                Debug.Log($"<color=green>{name} Shadow Image Null!!!</color>", this);
            }
        }
    }
}
