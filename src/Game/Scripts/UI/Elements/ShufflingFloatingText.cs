/*
 * Floating UI text that is not pooled: Setup sets its string, and its sequence grows it and lifts
 * it to a target anchored Y, then fades it and destroys it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public class ShufflingFloatingText : FloatingUIObject
    {
        [SerializeField] private Text _textObject;

        [SerializeField] private float _targetScale = 2;

        [SerializeField] private float _targetPositionY = 20;
        private RectTransform _rectTransform;

        protected override bool IsPooled => false;
        
        private void Awake()
        {
            _rectTransform = gameObject.transform as RectTransform;
        }

        public void Setup(string text)
        {
            _textObject.text = text;
        }

        protected override void SetSequence()
        {
            // Scaling and moving start together; only the end of the move starts the fade, and the
            // object is destroyed half a second after the fade ends.
            gameObject.transform.DOScale(Vector3.one * _targetScale, scaleTime);
            _rectTransform.DOAnchorPosY(_targetPositionY, moveTime).OnComplete(() =>
            {
                _textObject.DOFade(0, fadeTime).OnComplete(() =>
                {
                    Destroy(gameObject, 0.5f);
                });
            });
        }
    }
}
