/*
 * Plays confetti particle batches whenever the static Launch is called. Each enabled instance
 * subscribes to LaunchBegin and restarts its own coroutine on every launch. The coroutine plays
 * the batches in order after their delays and raises LaunchEnd after an optional closing wait.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Game.Scripts.Behaviours
{
    public class ConfettiBehaviour : MonoBehaviour
    {
        public static event Action LaunchEnd;
        public static event Action LaunchBegin;
        
        /// <summary>
        /// True while any enabled instance, or any other handler, is subscribed.
        /// </summary>
        public static bool SceneHasConfetti => LaunchBegin != null;

        [Serializable]
        private struct ConfettiBatch
        {
            public ParticleSystem[] Confettis;
            public float Delay;
        }
        
        [SerializeField] private ConfettiBatch[] _batches;
        [SerializeField] private float _delayAfterSequence;

        private Coroutine _confettiRoutine;
        
        private void OnEnable()
        {
            LaunchBegin += OnLaunchBegin;
        }

        private void OnDisable()
        {
            LaunchBegin -= OnLaunchBegin;
        }

        public static void Launch()
        {
            LaunchBegin?.Invoke();
        }
        
        private void OnLaunchBegin()
        {
            // A relaunch stops the running sequence, so the batches start again from the first.
            if (_confettiRoutine != null)
                StopCoroutine(_confettiRoutine);
            _confettiRoutine = StartCoroutine(LaunchConfettis());
        }

        private IEnumerator LaunchConfettis()
        {
            foreach (var batch in _batches)
            {
                // Delays of 0.01 seconds or less are skipped without yielding, so such a batch
                // starts in the same frame as the one before it.
                if (batch.Delay > 0.01f)
                    yield return new WaitForSeconds(batch.Delay);
                foreach (var confetti in batch.Confettis)
                {
                    // Stop and Clear come first so that a system still playing restarts from an
                    // empty state.
                    confetti.Stop();
                    confetti.Clear();
                    confetti.Play();
                }
            }

            if (_delayAfterSequence > 0.01f)
                yield return new WaitForSeconds(_delayAfterSequence);
            
            // With several instances, each one raises LaunchEnd once.
            LaunchEnd?.Invoke();
        }
    }
}
