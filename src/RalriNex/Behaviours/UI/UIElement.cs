/*
 * Base for UI views whose visible part is a separate container GameObject. Activation goes through
 * InternalActive, which raises ActiveStateChanging and stops any running activation animation. It
 * then either toggles the container at once, or plays the animation and toggles the container when
 * the animation ends. ActiveStateChanged fires only after the container's final state has been
 * set.
 */
using RalriNex.Behaviours.UI.BuiltIns;
using System;
using UnityEngine;

namespace RalriNex.Behaviours.UI
{
    public class UIElement : ComponentBase
    {
        //Events
        public event Action<bool> ActiveStateChanging;
        public event Action<bool> ActiveStateChanged;

        //Refs
        [SerializeField] protected GameObject _container = null;
        [SerializeField] protected RectTransform _containerRect = null;

        [SerializeField] protected ActivationAnimationBehaviour _activationAnimator; 

        [SerializeField, HideInInspector] protected bool AnimateActivation;

        /// <summary>
        /// Reads the container's own active flag, not whether it is visible in the hierarchy.
        /// </summary>
        public bool IsActive => _container.activeSelf;
        public GameObject Container => _container;
        public RectTransform ContainerRect => _containerRect;
        
        //ComponentBase
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnDisable()
        {

        }

        //Methods
        protected override void Initialize()
        {
            base.Initialize();

            if (!_activationAnimator)
            {
                _activationAnimator = GetComponent<ActivationAnimationBehaviour>();
            }
        }

        public void SetActive(bool active, string key = null, bool animate = true)
        {
            if (!Initialized)
            {
                Initialize();
            }

            // Stored before InternalActive reads it, so the transition this call starts uses this
            // call's animate value.
            AnimateActivation = animate;

            if (active != _container.activeSelf)
            {
                InternalActive(active);
            }
        }

        public void ClearActiveLocks()
        {
            if (!Initialized)
            {
                Initialize();
            }

            AnimateActivation = false;
        }

        protected virtual void InternalActive(bool active)
        {
            ActiveStateChanging?.Invoke(active);
            //Идущую анимацию сразу же убиваем чтобы она не накладывалась
            if (_activationAnimator)
            { 
                _activationAnimator.KillAnimation();
            }
            
            // When animating in, the container is shown first so the animation plays on a visible
            // object. When animating out, it stays visible until OnActivationAnimationEnd hides
            // it.
            if (_activationAnimator && AnimateActivation)
            {
                if (active)
                {
                    _container.SetActive(true);
                }
                _activationAnimator.Animate(active, () =>
                {
                    OnActivationAnimationEnd(active);
                });
            }
            else
            {
                _container.SetActive(active);
                ActiveStateChanged?.Invoke(active);
            }
        }

        /// <summary>
        /// Overrides must call the base, or the container is not toggled and ActiveStateChanged
        /// does not fire.
        /// </summary>
        protected virtual void OnActivationAnimationEnd(bool active)
        {
            _container.SetActive(active);
            ActiveStateChanged?.Invoke(active);
        }

        protected virtual void OnLockerActiveStatusChanged(bool locked)
        {
            InternalActive(!locked);
        }
    }
}
