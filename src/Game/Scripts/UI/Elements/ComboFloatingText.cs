/*
 * A one-shot floating label that grows, rises on its anchored Y axis, fades out and then destroys
 * itself. IsPooled is false, so the base Start runs SetSequence on its own, and Setup has to set
 * the text before that first frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public class ComboFloatingText : FloatingUIObject
    {
        #region Fields
        
        [SerializeField] private float _targetScale;
        [SerializeField] private float _targetPositionY;

        [SerializeField] private Text _textObject;
        [SerializeField] private RectTransform _rectTransform;
        #endregion

        #region Overrides

        protected override bool IsPooled => false;

        #endregion

        #region Messages

        private void Awake()
        {
            // Inspector references take priority; components on this object are looked up only
            // when a field is left unassigned.
            if (_textObject == null)
            {
                _textObject = GetComponent<Text>();
            }

            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
        }

        #endregion

        #region Implementation

        protected override void SetSequence()
        {
            // Scale and rise run in parallel. The fade starts only when the rise ends, and the
            // object is destroyed half a second after the fade completes.
            gameObject.transform.DOScale(Vector3.one * _targetScale, scaleTime);
            _rectTransform.DOAnchorPosY(_targetPositionY, moveTime)
                .OnComplete(() =>
                {
                    _textObject.DOFade(0, fadeTime).OnComplete(() =>
                    {
                        Destroy(gameObject, 0.5f);
                    });
                });
        }

        /// <summary>
        /// Call right after instantiation, before Start runs, so the text is in place when the
        /// animation begins.
        /// </summary>
        public void Setup(string text)
        {
            _textObject.text = text;
            base.Setup();
        }

        #endregion

    }
}
