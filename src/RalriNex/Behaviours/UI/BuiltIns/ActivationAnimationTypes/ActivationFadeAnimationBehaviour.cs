/*
 * Fades the target's Graphic color with DOTween between a hidden color and DefaultColor,
 * optionally after a delay. OnActivate snaps to the hidden color and tweens in; OnDeactivate
 * tweens out from the current color. AnimateWithDelay stores its delay in _delay, so the delay
 * also applies to later Animate calls.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Behaviours.UI.BuiltIns.ActivationAnimationTypes
{
    public class ActivationFadeAnimationBehaviour : ActivationAnimationBehaviour
    {
        /// <summary>
        /// The hidden end of the fade; it is clear by default, so activation starts fully
        /// transparent.
        /// </summary>
        [SerializeField] private Color _fadeSmall = Color.clear;
        [SerializeField] private float _animationDuration = 0.3f;
        public Color DefaultColor = Color.black;
        [SerializeField] private float _delay;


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
        public void AnimateWithDelay(bool open,float delay)
        {
            _delay = delay;
            if (open)
            {
                OnActivate(null);
            }
            else
            {
                OnDeactivate(null);
            }
        }

        public override void KillAnimation()
        {
            // The color tweens target the Graphic component, not the RectTransform, so they are
            // killed there.
            AnimationTarget.GetComponent<Graphic>().DOKill();
        }

        public override void OnActivate(Action endCallback)
        {
            // Setting the start color first makes each activation begin from the hidden color,
            // even after a fade-out stopped midway.
            AnimationTarget.GetComponent<Graphic>().color = _fadeSmall;
            // The callback is null-checked inside OnComplete, so AnimateWithDelay can pass null.
            AnimationTarget.GetComponent<Graphic>().DOColor(DefaultColor, _animationDuration).SetDelay(_delay)
                .OnComplete(() => endCallback?.Invoke());
        }

        public override void OnDeactivate(Action endCallback)
        {
            // No start color is set here, so a fade-out begins from whatever color the Graphic
            // currently has.
            AnimationTarget.GetComponent<Graphic>().DOColor(_fadeSmall, _animationDuration).SetDelay(_delay)
                .OnComplete(() => endCallback?.Invoke());
        }
    }
}
