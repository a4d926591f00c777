/*
 * A scale animation whose target and rest scale come from the ButtonElement on the same object.
 */
using RalriNex.Views.Elements;
using UnityEngine;

namespace RalriNex.Behaviours.UI.BuiltIns
{
    public class ButtonActivationScaleAnimationBehaviour : ActivationAnimationTypes.ActivationScaleAnimationBehaviour
    {
        [SerializeField, HideInInspector] private ButtonElement _button;

        protected override void Initialize()
        {
            base.Initialize();
            // Runs only while _button is unset. Because the field is serialized, the lookup and
            // the capture of the container's current localScale as DefaultScale happen once and
            // persist, including when triggered from OnValidate.
            if (!_button)
            {
                _button = GetComponent<ButtonElement>();
                AnimationTarget = _button.ContainerRect;
                DefaultScale = _button.ContainerRect.localScale;
            }
        }
    }
}
