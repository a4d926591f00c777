/*
 * Scales the target RectTransform with DOTween between _scaleSmall and DefaultScale. Activation
 * jumps to the small scale and grows back; deactivation shrinks from the current scale. With the
 * defaults, opening goes from 0.6 to 1 on x and y over 0.3 seconds while z stays at 1.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace RalriNex.Behaviours.UI.BuiltIns.ActivationAnimationTypes
{
    public class ActivationScaleAnimationBehaviour : ActivationAnimationBehaviour
    {
        [SerializeField] private Vector3 _scaleSmall = new Vector3(0.6f, 0.6f, 1);
        [SerializeField] private float _animationDuration = 0.3f;
        public Vector3 DefaultScale = Vector3.one;


        public override void Animate(bool open, Action endCallback)
        {
            if (open)
            {
                OnActivate(endCallback);
            }
            else
            {
                OnDeactivate(endCallback);
            }
        }

        public override void KillAnimation()
        {
            // The scale tweens are started on the RectTransform, so killing them there stops both
            // directions.
            AnimationTarget.DOKill();
        }

        /// <summary>
        /// Through this type the method can be called with no argument, because the callback is
        /// null-checked on completion.
        /// </summary>
        public override void OnActivate(Action endCallback = null)
        {
            AnimationTarget.localScale = _scaleSmall;
            AnimationTarget.DOScale(DefaultScale, _animationDuration).OnComplete(() => endCallback?.Invoke());
        }

        public override void OnDeactivate(Action endCallback = null)
        {
            AnimationTarget.DOScale(_scaleSmall, _animationDuration).OnComplete(() => endCallback?.Invoke());
        }
    }
}
