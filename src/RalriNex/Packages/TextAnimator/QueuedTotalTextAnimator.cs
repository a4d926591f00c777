/*
 * Batches rewards: each Add restarts a real-time delay. Only when the delay runs out with no
 * further Add is the sum shown as "+total", the coin animation started and the sum reset, so
 * Add(5) then Add(3) within the delay shows "+8".
 */
using System.Collections;
using RalriNex.Behaviours.UI.BuiltIns.ActivationAnimationTypes;
using UnityEngine;

namespace RalriNex.Packages.TextAnimator
{
    public class QueuedTotalTextAnimator : TextAnimator
    {
        [SerializeField] private float _delay = 1;
        [SerializeField] private ActivationFadeAnimationBehaviour _coinAnimation;

        private int _total;
        private Coroutine _coroutine;

        public void Add(int value)
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }

            _total += value;
            _coroutine = StartCoroutine(AnimationQueue());
        }

        private IEnumerator AnimationQueue()
        {
            yield return new WaitForSecondsRealtime(_delay);
            // A sum of zero, as after Add(5) then Add(-5), shows nothing.
            if (_total == 0) yield break;
            AnimateText($"+{_total}");
            _coinAnimation.AnimateWithDelay(false, _verticalMovementDuration * 0.7f);
            _total = 0;
        }
    }
}
