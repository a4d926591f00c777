/*
 * Drives the level progress bar, mapping progress from 0 to 1 onto a fill range between a minimum
 * and maximum amount, and wrapping back to the minimum whenever the maximum is reached. Score
 * updates arrive as levels gained plus a new fraction and are queued as actions; the _queueing
 * flag lets only one run at a time. Each action runs one full fill per level gained, raising
 * LevelBarFilled with each new level label, then fills to the fraction and starts the next entry.
 * Game over and the first fixed update after loading reset the bar to the current percentage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using DG.Tweening;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Behaviours
{
    public class LevelBarBehaviour : MonoBehaviour
    {
        public static event Action<int> LevelBarFilled;

        [SerializeField] private Image _innerBar;
        [SerializeField] private float _minFillAmount = 0.2f;
        [SerializeField] private float _maxFillAmount = 0.8f;
        public float FillTime = 1;

        /// <summary>
        /// Pending score updates; each entry hands control on by clearing _queueing and calling
        /// CheckQueue when its animation ends.
        /// </summary>
        private Queue<Action> _fillQueue = new Queue<Action>();
        private bool _queueing;
        private Tween _scoreTween;

        public void Awake()
        {
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(OnGameInitialized);
            BallSortingController.GameOver += InitializeLevelBar;
        }

        private void OnDestroy()
        {
            BallSortingController.GameOver -= InitializeLevelBar;
            ScoreController.UpdateLevelBar -= OnUpdateLevelBar;
            _queueing = false;
        }

        private void OnGameInitialized()
        {
            SingletonBehaviour<GameController>.Instance.Initialized -= OnGameInitialized;
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                InitializeLevelBar();
                // Score updates are subscribed only after the first reset, inside the deferred
                // call.
                ScoreController.UpdateLevelBar += OnUpdateLevelBar;
            }, null, true);
        }

        private void InitializeLevelBar()
        {
            var scoreController = SingletonBehaviour<ScoreController>.Instance;
            Fill(scoreController.GetCurrentPercentage(), 1);
        }

        private void OnUpdateLevelBar(int levelCount, float fill)
        {
            _fillQueue.Enqueue(() => {
                // Label of the level before the gains: with PlayerLevel 5 and levelCount 2 it
                // starts at 3, and the two full fills raise LevelBarFilled with 4 and then 5.
                int currentLevelLabel = PlayerData.PlayerLevel - levelCount;

                if (levelCount > 0)
                {
                    StartCoroutine(FillRoutine(levelCount, 1, () =>
                    {
                        LevelBarFilled?.Invoke(++currentLevelLabel);
                        
                    }, () =>
                        {
                            // If newer updates are waiting, the partial fill is skipped and the
                            // next entry runs at once, so only the latest fraction is animated.
                            if (_fillQueue.Count > 0)
                            {
                                _queueing = false;
                                CheckQueue();
                            }
                            else
                                Fill(fill, FillTime, () =>
                                {
                                    _queueing = false;
                                    CheckQueue();
                                });
                        }));
                }
                else
                {
                    if (_fillQueue.Count > 0)
                    {
                        _queueing = false;
                        CheckQueue();
                    }
                    else
                        Fill(fill, FillTime, () =>
                        {
                            _queueing = false;
                            CheckQueue();
                        });
                }
            });
            CheckQueue();
        }

        private void Fill(float to, float time, Action onComplete = null)
        {
            // Progress is lerped into the bar's range: with the defaults 0.2 and 0.8, a value of
            // 0.5 fills to 0.5, and 1 fills to 0.8, which then snaps back to 0.2.
            _scoreTween = _innerBar.DOFillAmount(Mathf.Lerp(_minFillAmount, _maxFillAmount, to), time).OnComplete(() =>
            {
                if (_innerBar.fillAmount >= _maxFillAmount)
                    _innerBar.fillAmount = _minFillAmount;
                onComplete?.Invoke();
            }).SetEase(Ease.Linear);
        }

        private IEnumerator FillRoutine(int repeat, float stepTimer, Action onStepComplete, Action onRoutineComplete = null)
        {
            var step = repeat;
            while (repeat > 0)
            {
                // The wait between steps is skipped before the first step; step keeps the starting
                // count for this check.
                if (step != repeat)
                    yield return new WaitForSeconds(stepTimer);
                // repeat is decremented when the tween completes, and the loop waits on that
                // tween, so each full fill finishes before the next one begins.
                Fill(1, stepTimer, () =>
                {
                    onStepComplete?.Invoke();
                    repeat--;
                });
                yield return new DOTweenCYInstruction.WaitForCompletion(_scoreTween);
            }
            onRoutineComplete?.Invoke();
        }

        private void CheckQueue()
        {
            if(_fillQueue.Count > 0)
            {
                if (_queueing)
                    return;
                // The entry is dequeued before it runs and _queueing is set afterwards; an entry
                // that hands off synchronously therefore leaves _queueing true while the next
                // entry runs.
                var filler = _fillQueue.Dequeue();
                filler?.Invoke();
                _queueing = true;
            }
            else
            {
                // An empty queue clears the flag, so the next enqueued update starts immediately.
                _queueing = false;
            }
        }
    }
}
