/*
 * Concrete ButtonClickAnimationBehaviour with settings for a press effect: a default scale, a
 * pressed scale and a step duration: a press scales the button down, a release scales it back.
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

        protected override void AnimateDown(PointerEventData eventData)
        {
            Button.transform.DOKill();
            Button.transform.DOScale(_clickDownScale, _animationStepDuration);
        }

        protected override void AnimateUp(PointerEventData eventData)
        {
            Button.transform.DOKill();
            Button.transform.DOScale(_scaleDefault, _animationStepDuration);
        }
    }
}
