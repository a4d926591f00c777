/*
 * Concrete ButtonClickAnimationBehaviour with settings for a press effect: a default scale, a
 * pressed scale and a step duration. Its AnimateDown and AnimateUp overrides are empty, so pointer
 * events reach it without changing any transform.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RalriNex.Behaviours.UI.Users
{
    public class ButtonClickScaleAnimationBehaviour : ButtonClickAnimationBehaviour
    {
        [SerializeField]
        private Vector3 _scaleDefault = new Vector3(1f, 1f, 1f);
        [SerializeField]
        private float _animationStepDuration = 0.3f;
        [SerializeField]
        private Vector3 _clickDownScale = new Vector3(0.8f, 0.8f, 0.8f);

        protected override void AnimateDown(PointerEventData v)
        {
        }

        protected override void AnimateUp(PointerEventData v)
        {
        }
    }
}
