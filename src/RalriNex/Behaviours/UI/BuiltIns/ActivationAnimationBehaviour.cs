/*
 * Abstract base for UI show and hide animations on a RectTransform target. Subclasses supply
 * Animate, KillAnimation, OnActivate and OnDeactivate, each taking a completion callback.
 * Initialize runs both in Awake and in OnValidate, so subclass setup also runs when values change
 * in the editor.
 */
using System;
using UnityEngine;

namespace RalriNex.Behaviours.UI.BuiltIns
{
    public abstract class ActivationAnimationBehaviour : MonoBehaviour
    {
        [SerializeField] protected RectTransform AnimationTarget;

        public abstract void Animate(bool open, Action endCallback);
        public abstract void KillAnimation();
        public abstract void OnActivate(Action endCallback);
        public abstract void OnDeactivate(Action endCallback);


        protected virtual void Awake()
        {
            Initialize();
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// OnValidate is private, so subclasses hook their setup through Initialize instead.
        /// </summary>
        private void OnValidate()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
        }
    }
}
