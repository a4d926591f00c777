/*
 * A one-shot floating multiplier label that scales up, rises, then fades its text and star images
 * together before destroying itself. Because it is not pooled, the base Start launches the
 * animation, and Setup only needs to set the text before then.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public class MultiplierFloatingText : FloatingUIObject
    {
        #region Fields
        
        [SerializeField] private float _targetScale = 2;
        [SerializeField] private float _targetPositionY = 20;

        [SerializeField] private Text _textObject;
        [SerializeField] private Image[] _stars;

        private RectTransform _rectTransform;
        #endregion

        #region Overrides

        protected override bool IsPooled => false;

        #endregion

        #region Messages

        private void Awake()
        {
            _rectTransform = gameObject.transform as RectTransform;
        }

        #endregion

        #region Implementation

        public void Setup(string text)
        {
            _textObject.text = text;
        }

        protected override void SetSequence()
        {
            gameObject.transform.DOScale(Vector3.one * _targetScale, scaleTime);
            // Stars and text share fadeTime, so the text fade's completion also marks the end of
            // the star fades. The object is destroyed half a second after.
            _rectTransform.DOAnchorPosY(_targetPositionY, moveTime)
                .OnComplete(() =>
                {
                    for (var i = 0; i < _stars.Length; i++)
                    {
                        _stars[i].DOFade(0, fadeTime);
                    }
                    _textObject.DOFade(0, fadeTime).OnComplete(() =>
                    {
                        Destroy(gameObject, 0.5f);
                    });
                });
        }

        #endregion
    }
}
