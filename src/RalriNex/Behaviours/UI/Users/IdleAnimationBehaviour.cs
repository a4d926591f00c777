/*
 * Abstract base for looping idle animations on a UIElement. Enabling the component starts
 * Animate(true), either at once or after a real-time delay. Disabling it calls Animate(false) and
 * cancels any pending delay. It also follows the element's lifecycle: it calls SetEnable(false) as
 * soon as the element starts deactivating, SetEnable(true) once activation has finished, and
 * passes enable changes straight through.
 */
using System.Collections;
using UnityEngine;

namespace RalriNex.Behaviours.UI.Users
{
    public abstract class IdleAnimationBehaviour : ComponentBase
    {
        [SerializeField]
        protected UIElement Element;
        [SerializeField]
        private float _delay;

        private Coroutine _delayRoutine;

        protected override void Awake()
        {
            base.Awake();
            Element.ActiveStateChanged += OnActiveStateChanged;
            Element.ActiveStateChanging += OnActiveStateChanging;
            Element.EnableStateChanged += OnEnableStateChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Element.ActiveStateChanged -= OnActiveStateChanged;
            Element.ActiveStateChanging -= OnActiveStateChanging;
            Element.EnableStateChanged -= OnEnableStateChanged;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // A delay of exactly zero skips the coroutine, so the animation starts in the same
            // frame.
            if (_delay == 0f)
            {
                Animate(true);
            }
            else
            {
                _delayRoutine = StartCoroutine(DelayRoutine());
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Animate(false);

            // A finished routine has already set the field to null, so only a pending delay is
            // stopped here.
            if (_delayRoutine != null)
            {
                StopCoroutine(_delayRoutine);
            }
        }

        protected virtual void OnActiveStateChanged(bool active)
        {
            if (active)
            {
                SetEnable(true, "");
            }
        }

        protected virtual void OnActiveStateChanging(bool active)
        {
            // Reacting to the changing event rather than the changed one stops the idle animation
            // before any deactivation animation plays.
            if (!active)
            {
                SetEnable(false, "");
            }
        }

        protected virtual void OnEnableStateChanged(bool enable)
        {
            SetEnable(enable, "");
        }

        private IEnumerator DelayRoutine()
        {
            // Waits in real time, so the delay still elapses when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(_delay);
            Animate(true);
            _delayRoutine = null;
        }

        protected abstract void Animate(bool animate);
    }
}
