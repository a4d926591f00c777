/*
 * Abstract base that turns a ButtonElement's pointer events into AnimateDown and AnimateUp calls
 * for subclasses. It subscribes in Awake and unsubscribes in OnDestroy. The _onDown flag makes
 * leaving the button during a press animate up only once. The flag is cleared on enable, so a
 * press cut off by disabling does not carry over.
 */
using RalriNex.Views.Elements;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalriNex.Behaviours.UI.Users
{
    public abstract class ButtonClickAnimationBehaviour : ComponentBase
    {
        [SerializeField]
        protected ButtonElement Button;

        private bool _onDown = false;

        protected override void Awake()
        {
            base.Awake();
            Button.PointerDown += OnPointerDown;
            Button.PointerExit += OnPointerExit;
            Button.PointerUp += OnPointerUp;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Button.PointerUp -= OnPointerUp;
            Button.PointerDown -= OnPointerDown;
            Button.PointerExit -= OnPointerExit;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _onDown = false;
        }

        private void OnPointerDown(PointerEventData e)
        {
            _onDown = true;
            AnimateDown(e);
        }

        private void OnPointerExit(PointerEventData e)
        {
            if (_onDown)
            {
                _onDown = false;
                AnimateUp(e);
            }
        }

        private void OnPointerUp(PointerEventData e)
        {
            // Animates up whether or not a press was recorded. After exit, re-entry and release,
            // AnimateUp runs twice for one press, so implementations must tolerate repeated calls.
            _onDown = false;
            AnimateUp(e);
        }

        protected abstract void AnimateDown(PointerEventData eventData);
        protected abstract void AnimateUp(PointerEventData eventData);
    }
}
