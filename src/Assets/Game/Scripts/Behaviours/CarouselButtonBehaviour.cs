/*
 * Mirrors the carousel slider's ToggleButtons event onto one button's interactable flag, so the
 * button locks and unlocks whenever the slider raises that event.
 */
using Game.Scripts.UI.Slider;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.Scripts.Behaviours
{
    public class CarouselButtonBehaviour : MonoBehaviour
    {
        [SerializeField] private NewCarouselSlider carouselSlider;
        [SerializeField] private Button selfButton;

        /// <summary>
        /// The subscription is made in Awake and removed in OnDestroy, so the button keeps
        /// following the slider while it is disabled.
        /// </summary>
        void Awake()
        {
            carouselSlider.ToggleButtons += ToggleInteractable;
        }

        private void OnDestroy()
        {
             carouselSlider.ToggleButtons -= ToggleInteractable;
        }

        private void ToggleInteractable(bool interactable)
        {
             selfButton.interactable = interactable;
        }
    }
}
