/*
 * Button built on UIElement that turns raw pointer callbacks into a click. Pointer-down arms the
 * click, leaving the button while it is held cancels it, and re-entering restores it. Pointer-up
 * then raises PointerUp, Clicked and OnClick, in that order. Down, enter and exit are ignored
 * while the button is non-interactable or the component is disabled. InternalInteractable stores
 * interactability and cancels any click in progress when the button is turned off.
 */
using System;
using RalriNex.Behaviours.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace RalriNex.Views.Elements
{
    /// <summary>
    /// Must have image on element for raycast blocking
    /// </summary>
    public class ButtonElement : UIElement, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Listeners wired in the Inspector; they run after the code-level Clicked event.
        /// </summary>
        public UnityEvent OnClick;

        public event Action Clicked;
        public event Action<PointerEventData> PointerDown;
        public event Action<PointerEventData> PointerUp;
        public event Action<PointerEventData> PointerEnter;
        public event Action<PointerEventData> PointerExit;
        public event Action<PointerEventData> Drag;
        public event Action<PointerEventData> BeginDrag;
        public event Action<PointerEventData> EndDrag;

        public event Action<bool> InteractableStateChanged;

        /// <summary>
        /// Set when the pointer leaves while held, or when interactability is dropped mid-press.
        /// While it is set, pointer-up does nothing.
        /// </summary>
        protected bool _clickCancelled;
        private bool _interactable = true; //Не выполняем новых действий, если кнопка на данный момент неактивна и кнопке мыши были отпущена
        /// <summary>
        /// True from an accepted pointer-down until the pointer-up that completes the click.
        /// </summary>
        private bool _pointerDown;
        private bool _animateActivation = true;

        public float ClickInvokationDelay = 0f;

        public bool IsInteractable => _interactable;

        protected override void Initialize()
        {
            if (Initialized)
            {
                return;
            }

            base.Initialize();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// PointerDown listeners run before the flags are reset.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!_interactable || !enabled)
            {
                return;
            }
            PointerDown?.Invoke(eventData);
            _clickCancelled = false;
            _pointerDown = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            if (!_interactable || !enabled)
            {
                return;
            }

            PointerExit?.Invoke(eventData);
            // Matters only during a press: leaving the button while held means the release will
            // not click.
            if (_pointerDown)
            {
                _clickCancelled = true;
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            if (!_interactable || !enabled)
            {
                return;
            }

            PointerEnter?.Invoke(eventData);
            // Dragging back onto the button before release re-arms the click.
            if (_pointerDown)
            {
                _clickCancelled = false;
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            // Pointer-up checks only the flags, not interactability. After a cancelled press,
            // _pointerDown stays true until the next accepted pointer-down sets it again.
            if (!_pointerDown || _clickCancelled)
            {
                return;
            }

            _pointerDown = false;

            // Order: PointerUp, then Clicked, then OnClick.
            PointerUp?.Invoke(eventData);
            Clicked?.Invoke();
            OnClick?.Invoke();
        }

        /// <summary>
        /// Drag events skip the interactable and enabled checks and are always forwarded.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            Drag?.Invoke(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            BeginDrag?.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDrag?.Invoke(eventData);
        }

        public void SetInteractable(bool interactable, string key = null)
        {
            if (!Initialized)
            {
                Initialize();
            }
            if (_interactable != interactable)
            {
                InternalInteractable(interactable);
            }
        }

        public void ClearInteractableLocks()
        {
            if (!Initialized)
            {
                Initialize();
            }
        }

        protected override void InternalActive(bool active)
        {
            base.InternalActive(active);
            
            if (_activationAnimator && _animateActivation && AnimateActivation)
            {
                SetInteractable(false);
            }
        }

        /// <summary>
        /// The state is stored and listeners are notified before the press check, so listeners run
        /// even when no press is in progress. Turning interactability off mid-press cancels the
        /// pending click; turning it back on does not re-arm it.
        /// </summary>
        protected virtual void InternalInteractable(bool interactable)
        {
            _interactable = interactable;
            InteractableStateChanged?.Invoke(interactable);

            if (!_pointerDown)
            {
                return;
            }

            if (!interactable)
            {
                _clickCancelled = true;
            }
        }

        protected override void OnActivationAnimationEnd(bool active)
        {
            base.OnActivationAnimationEnd(active);
            SetInteractable(true);
        }

        private void OnLockerInteractableStatusChanged(bool locked)
        {
            InternalInteractable(!locked);
        }
    }
}
