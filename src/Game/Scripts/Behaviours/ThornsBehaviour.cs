/*
 * Pulses glow renderers between white and red while the ball sorting controller reports danger.
 * State changes arrive through a static event subscribed in Awake, and a repeated report of the
 * same state is ignored. Entering danger starts endless yoyo colour tweens and records them.
 * Leaving danger kills the recorded tweens and fades each renderer back to white once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Game.Scripts.Controllers;

namespace Game.Scripts.Behaviours
{
    public class ThornsBehaviour : MonoBehaviour
    {
        [SerializeField]
        private List<Renderer> _glowRenderers;
        private bool _isInDanger;
        private List<Tweener> _tweens = new List<Tweener>();

        private void Awake()
        {
            BallSortingController.Danger += Animate;
        }

        private void OnDestroy()
        {
            BallSortingController.Danger -= Animate;
        }

        public void Animate(bool isDanger)
        {
            if (_isInDanger == isDanger)
            {
                return;
            }

            _isInDanger = isDanger;
            
            AnimateInternal();
            
            void AnimateInternal()
            {
                if (!isDanger)
                {
                    foreach (var tweener in _tweens)
                    {
                        tweener.Kill();
                    }
                    
                    _tweens.Clear();
                }

                foreach (var glowRenderer in _glowRenderers)
                {
                    var tweener = ToColor(glowRenderer, isDanger ? Color.red : Color.white);
                    // Only danger tweens are stored, since they loop forever and must be killed
                    // later. The white tweens end by themselves.
                    if (!_tweens.Contains(tweener) & isDanger)
                    {
                        _tweens.Add(tweener);
                    }
                }
            }

            Tweener ToColor(Renderer renderer, Color color)
            {
                return renderer.material.DOColor(color, 0.5f)
                    .SetEase(Ease.Linear)
                    .SetLoops(isDanger ? -1 : 1, LoopType.Yoyo);
            }
        }
    }
}
