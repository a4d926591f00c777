/*
 * Animates a tutorial hand that keeps sliding down and to the right while fading out, and shows or
 * hides the hand when the tutorial starts or finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Assets.Game.Scripts.Behaviours
{
    public class TutorialHandBehaviour: MonoBehaviour
    {   
        private RectTransform _rect;
        private Image _img;

        void Start()
        {
            _rect = GetComponent<RectTransform>();
            _img = GetComponent<Image>();

            Vector2 startPos = _rect.anchoredPosition;

            // Both tweens last 1.5 seconds and loop forever, so the slide and the fade restart
            // together from the start position.
            _rect.DOAnchorPos(startPos + new Vector2(120, -80), 1.5f).SetLoops(-1);
            _img.DOFade(0, 1.5f).SetLoops(-1);
        }

        public void OnTutorialStart()
        {
            gameObject.SetActive(true);
        }

        public void OnTutorialFinish()
        {
            gameObject.SetActive(false);
            // Kills the endless slide and fade tweens on the hand's RectTransform and Image as the
            // hand is hidden.
            _rect.DOKill();
            _img.DOKill();
        }
    }
}
