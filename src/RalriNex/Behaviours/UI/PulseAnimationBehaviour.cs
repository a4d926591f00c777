/*
 * Idle-animation component whose serialized fields describe a scale pulse on a target transform:
 * end value, duration, a default scale to restore and a time-scale option. IdleAnimationBehaviour
 * calls Animate(true) when the component is enabled, possibly after a delay, and Animate(false)
 * when it is disabled. Animate(true) loops the target's scale to the end value and back;
 * Animate(false) stops it.
 */
using System;
using UnityEngine;
using DG.Tweening;
using RalriNex.Behaviours.UI.Users;

namespace RalriNex.Behaviours.UI
{
    public class PulseAnimationBehaviour : IdleAnimationBehaviour
    {
        public event Action<PulseAnimationBehaviour> AnimationStepCompleted;
        public event Action<PulseAnimationBehaviour, bool> Enabled;
        public event Action<PulseAnimationBehaviour, bool> Activated;
        public event Action<PulseAnimationBehaviour, bool> Disabled;

        [SerializeField] private Transform _animationTarget = null;
        [SerializeField] private float _endValue = 1.1f;
        [SerializeField] private float _animationDuration = 1f;
        [SerializeField] private bool _setToDefaultOnDisable = false;
        [SerializeField] private Vector3 _defaultScale;

        [SerializeField] private bool _ignoreTimeScale = false;

        protected override void Animate(bool animate)
        {
            _animationTarget.DOKill();
            if (animate)
            {
                _animationTarget.DOScale(_endValue, _animationDuration).SetLoops(-1, LoopType.Yoyo).SetUpdate(_ignoreTimeScale)
                    .OnStepComplete(() => AnimationStepCompleted?.Invoke(this));
            }
            else if (_setToDefaultOnDisable)
            {
                _animationTarget.localScale = _defaultScale;
            }
        }
    }
}
