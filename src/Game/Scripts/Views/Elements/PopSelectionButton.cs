/*
 * A selectable marker over a ball. Init binds the ball and starts the bomb image bobbing, OnClick
 * broadcasts the bound ball through Selected, and Dispose stops the animation.
 */
using System;
using DG.Tweening;
using Game.Scripts.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class PopSelectionButton : MonoBehaviour
    {
        [SerializeField] private RectTransform _bombImage;
        private BallBehaviour _ball;
        public static event Action<BallBehaviour> Selected;

        public void Init(BallBehaviour ball)
        {
            _ball = ball;
            ToggleBombAnimation(true);
        }

        public void Dispose()
        {
            ToggleBombAnimation(false);
        }

        public void OnClick()
        {
            Selected?.Invoke(_ball);
        }

        public void ToggleBombAnimation(bool toggle)
        {
            if (!toggle)
            {
                _bombImage.DOKill();
                return;
            }

            // Moves the image 5 units up over 0.5 seconds and back, looping until DOKill stops it.
            _bombImage.DOLocalMoveY(_bombImage.localPosition.y + 5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
