/*
 * Keeps a ring of numbered balls around a center point, inserts each thrown ball at the slot
 * matching its throw angle, and then merges equal neighbours until none remain. Every change to
 * the ring goes through SortBalls. It tweens each ball to an evenly spaced position and, once the
 * move time has passed, either ends the game at the ball limit or runs a follow-up such as
 * TryMerge, so throw, merge, sort and retry form a chain. The static Merging flag stays true
 * throughout that chain and gates input and popups. Ball numbers are saved to PlayerData on each
 * throw and on quit, and undo rebuilds the ring from that saved list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.UI.Elements;
using Game.Scripts.Views.Elements;
using Dranolio.Plugins.PanNavigation;
using RalriNex.Extensions;
using Rocket.Controllers;
using RocketCoroutine;
using Assets.CalreTroPackages.RocketGm.Runtime;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class BallSortingController : MonoBehaviour
    {
        /// <summary>
        /// Default goal value; Start overwrites it from GameConfig once player data is loaded.
        /// </summary>
        public static int WinValue = 41;

        [SerializeField]
        private Transform _center;

        [Header("Set size of ball and merge zone")]
        [SerializeField]
        private float _radiusMin = 0.5f;
        [SerializeField]
        private float _radiusMax = 2f;
        
        [SerializeField]
        private List<int> _defaultBalls;
        [SerializeField]
        private BallBehaviour _ballPrefab;

        [SerializeField]
        private List<BallBehaviour> _balls = new List<BallBehaviour>();
        [SerializeField]
        private float _mergeDelay;

        /// <summary>
        /// Ball count at which the ring radius reaches _radiusMax, and also the upper bound for the
        /// defeat ball count.
        /// </summary>
        private const int BallPosCalcDenominator = 20;
        /// <summary>
        /// Ring size that ends the game, taken from config and clamped to 3..20 in Initialize.
        /// </summary>
        private int _maxBallCount;
        /// <summary>
        /// Set at the end of Initialize and cleared in OnDestroy; DoAfterInitialize waits on it.
        /// </summary>
        private bool _initialized;

        public static event Action<bool> InputStateChanged;
        public static event Action<bool> BallsSorted;
        public static event Action<bool> Danger;
        public static event Action GameOver;
        public static event Action Initialized;
        public static event Action Merged;
        public static event Action MaxBallCountReached;
        public static event Action NoMergeableBall;
        public static event Action AllMergesCompleted;
        public static event MergedDelegate BallMerged;

        public List<BallBehaviour> Balls => _balls;

        public int? MaxBallValue
        {
            get
            {
                // Enumerable.Max throws on an empty sequence, so an empty ring yields null instead
                // of a value.
                try
                {
                    return _balls.Max(behaviour => behaviour.Number);
                }
                catch (Exception e)
                {
                    return null;
                }

            }
        }

        private static bool _merging;

        /// <summary>
        /// Static, so it is shared by every instance and read through the class.
        /// </summary>
        public static bool Merging
        {
            get => _merging;
            set
            {
                // Popups are blocked while a merge chain runs, and InputStateChanged listeners get
                // true when input should be enabled again.
                Nav.Popup.ShouldOpenPopup = !value;
                _merging = value;
                InputStateChanged?.Invoke(!_merging);
            }
        }

        private void Initialize()
        {
            Merging = false;
            // With a config value of 25 this gives 20; with 1 it gives 3.
            _maxBallCount = Mathf.Clamp(
               Singleton<GameConfig>.Instance.MaxBallCountForDefeat
               , 3
               , BallPosCalcDenominator);

            // A saved list is used as is; otherwise ten balls are built from the current lowest
            // power: three of the minimum, four of minimum+1 and three of minimum+2.
            if (PlayerData.Balls != null && PlayerData.Balls.Count > 0)
            {
                _defaultBalls = PlayerData.Balls;
            }
            else
            {
                MinMaxPowerPair model = GameController.Instance.GetCurrentPowerBounds();
                _defaultBalls = new List<int>
                {
                    model.minValue,
                    model.minValue + 1,
                    model.minValue + 2,
                    model.minValue,
                    model.minValue + 1,
                    model.minValue + 2,
                    model.minValue,
                    model.minValue + 1,
                    model.minValue + 2,
                    model.minValue + 1
                };

                // Outside the tutorial the list is reshuffled until no two neighbours match,
                // counting the last and first as neighbours because the ring wraps, so a fresh
                // ring starts with no equal pair; the tutorial keeps the fixed order above.
                if (!PlayerData.IsTutorial)
                {
                    while (true)
                    {
                        _defaultBalls.Shuffle();

                        if (_defaultBalls[^1] != _defaultBalls[0])
                        {
                            bool doubles = false;
                            for (int i = 0; i < _defaultBalls.Count - 1; i++)
                            {
                                if (_defaultBalls[i] == _defaultBalls[i + 1])
                                {
                                    doubles = true;
                                    break;
                                }
                            }
                            if (!doubles)
                                break;
                        }
                    }
                }
            }

            // Balls are created as siblings of this controller, in list order, which is also their
            // order around the ring.
            for (int i = 0; i < _defaultBalls.Count; i++)
            {
                BallBehaviour ballBehaviour = Instantiate(_ballPrefab, transform.parent);
                ballBehaviour.Number = _defaultBalls[i];
                ballBehaviour.gameObject.SetActive(true);
                _balls.Add(ballBehaviour);
            }

            // Example: ten balls are placed 36 degrees apart, starting at 0.
            float angle = 360f / _balls.Count;
            for (int i = 0; i < _balls.Count; i++)
            {
                float newAngle = angle * i;
                Vector3 position = CalculatePosition(newAngle);
                _balls[i].transform.position = position;
            }

            _initialized = true;
            Initialized?.Invoke();
        }

        private void Start()
        {
            // Initialization and event subscriptions wait until player data is loaded, because
            // Initialize reads PlayerData.Balls and the current power bounds.
            GameController.Instance.DoAfterDataLoaded(() => {
                Initialize();
                ThrowingBallBehaviour.BallThrown += OnBallThrown;
                UndoElement.UndoUsed += OnUndoUsed;
                ShuffleController.OnShuffleStarted += ShuffleBalls;
                WinValue = Singleton<GameConfig>.Instance.WinValue;
            });
        }
        
        /// <summary>
        /// Removing the handlers stops the static events from calling into this destroyed instance.
        /// </summary>
        private void OnDestroy()
        {
            ThrowingBallBehaviour.BallThrown -= OnBallThrown;
            UndoElement.UndoUsed -= OnUndoUsed;
            ShuffleController.OnShuffleStarted -= ShuffleBalls;
            _initialized = false;
        }

        private void OnApplicationQuit()
        {
            SaveBallList();
        }

        /// <summary>
        /// Picks the ball nearest to a throw angle, clears every outline, outlines that ball for
        /// the given type and returns it.
        /// </summary>
        public BallBehaviour PossibleMerge(float angle, EBallType type)
        {
            int angleInt = Mathf.RoundToInt(angle);
            int ballAngle = Mathf.RoundToInt(360f / _balls.Count);

            // Adding half a slot rounds to the nearest slot. Example with ten balls: slot width
            // 36, angle 100 gives (100+18)/36 = 3, index 4, so _balls[3] at 108 degrees is chosen;
            // angle 350 gives 10, index 11, which wraps to 1 and selects _balls[0] at 0 degrees.
            int index = 1 + (angleInt + ballAngle / 2) / ballAngle;
            index = index > _balls.Count ? 1 : index;

            BallBehaviour target = _balls[index - 1];
            CloseOutlines();
            target.Outline(true, type);
            return target;
        }

        private void SaveBallList()
        {
            // Only numbers are stored, in ring order, which Initialize later turns back into
            // balls.
            PlayerData.Balls = _balls.Select(b => b.Number).ToList();
        }

        /// <summary>
        /// Runs the callback at once if Initialize has finished, otherwise defers it until
        /// _initialized becomes true.
        /// </summary>
        public void DoAfterInitialize(Action callback)
        {
            if (_initialized)
            {
                callback?.Invoke();
                return;
            }

            CoroutineController.DoAfterCondition(() => _initialized, () => { callback?.Invoke(); });
        }
        
        /// <summary>
        /// Merging is set at once so input stays blocked while balls move; the coroutine clears it
        /// afterwards.
        /// </summary>
        public void SortBalls(Action onComplete = null)
        {
            Merging = true;
            float angle = 360f / _balls.Count;
            // Started before the moves, but its first wait makes its checks run only after the
            // move duration.
            StartCoroutine(waitForAnimationToStop());

            for (int i = 0; i < _balls.Count; i++)
            {
                float newAngle = angle * i;
                Vector3 position = CalculatePosition(newAngle);
                _balls[i].Move(position);
            }

            IEnumerator waitForAnimationToStop()
            {
                yield return new WaitForSeconds(_balls[0].MoveDuration);
                // Reaching exactly _maxBallCount ends the game: every ball explodes, the ring and
                // saved list are emptied and the defeat events fire, while Merging stays true so
                // input stays blocked.
                if (_balls.Count == _maxBallCount)
                {
                    _balls.Invoke((b)=>{ b.Explode(); });
                    _balls.Clear();
                    PlayerData.Balls.Clear();
                    MaxBallCountReached?.Invoke();
                    GameOver?.Invoke();
                    GameController.Instance.FinishGameWithFailure();
                    yield break;
                }
                // Example: with a limit of 20, Danger gets true from 15 balls on.
                Danger?.Invoke(_balls.Count >= _maxBallCount - 5);
                Merging = false;
                // onComplete runs before TryInterstitial so that, when it is TryMerge and finds a
                // pair, Merging is true again and no interstitial is scheduled for this sort.
                onComplete?.Invoke();
                TryInterstitial();
                BallsSorted?.Invoke(false);
            }
        }

        /// <summary>
        /// Shows an interstitial only when config allows it and no merge is pending, waiting until
        /// Merging is false and then one frame after a fixed update.
        /// </summary>
        private void TryInterstitial()
        {
            if (Merging || !Singleton<GameConfig>.Instance.InterstitialAfterMergeEnabled)
            {
                return;
            }

            IEnumerator showInterstitialAfterMerging()
            {
                yield return new WaitUntil(() => !Merging);
                CoroutineController.DoAfterFixedUpdate(
                    () =>
                    {
                        GameController.Instance.TryShowingInterstitial(true);
                    }
                    , waitOneFrame: true);
            }

            StartCoroutine(showInterstitialAfterMerging());
        }

        /// <summary>
        /// One step of the merge chain: finds an equal neighbour pair, waits _mergeDelay and merges
        /// them; OnMerge then re-sorts and calls TryMerge again, until no pair is left.
        /// </summary>
        private void TryMerge()
        {
            if (_balls.Count < 2)
            {
                Merging = false;
                NoMergeableBall?.Invoke();
                return;
            }

            bool found = GetMergeableBalls(out BallBehaviour first, out BallBehaviour second);
            // Merging stays true only when a merge is about to start, so input is released as soon
            // as the chain has nothing left to do.
            Merging = found;
            if (found)
            {
                IEnumerator mergeAfterDelay()
                {
                    yield return new WaitForSeconds(_mergeDelay);
                    first.MergeTo(second, OnMerge);
                }

                StartCoroutine(mergeAfterDelay());
            }
            else
            {
                AllMergesCompleted?.Invoke();
            }
        }

        private void CloseOutlines()
        {
            foreach (BallBehaviour ball in _balls)
            {
                ball.Outline(false, EBallType.Rainbow);
            }
        }

        private void OnBallThrown(BallBehaviour ball, float angle)
        {
            // Saved before the thrown ball is added, so an undo, which rebuilds from
            // PlayerData.Balls, restores the ring as it was before this throw.
            SaveBallList();
            // Special balls do not join the ring; they merge straight into the ball nearest the
            // throw angle.
            if (ball.ballType != EBallType.Normal)
            {
                BallBehaviour target = PossibleMerge(angle, ball.ballType);
                target.Outline(false, EBallType.Rainbow);
                ball.MergeTo(target, OnMerge);
                return;
            }

            if (_balls.Count == 0)
            {
                _balls.Add(ball);
            }
            else
            {
                int angleInt = Mathf.RoundToInt(angle);
                int ballAngle = Mathf.RoundToInt(360f / _balls.Count);

                // Unlike PossibleMerge this rounds down, so the ball goes after the slot it
                // passed. Example with ten balls: angle 100 gives 1 + 100/36 = 3 and the ball is
                // inserted at index 3, between the balls at 72 and 108 degrees; angle 350 gives
                // 10, which equals Count, so it is appended after the last ball.
                int index = 1 + angleInt / ballAngle;
                if (_balls.Count <= index)
                {
                    _balls.Add(ball);
                }
                else
                {
                    _balls.Insert(index, ball);
                }
            }

            // Re-spacing the ring and then trying merges starts the chain.
            SortBalls(TryMerge);
        }

        /// <summary>
        /// Called by MergeTo with the ball to drop; it leaves the ring, the ring is re-spaced and
        /// the next merge is tried.
        /// </summary>
        private void OnMerge(BallBehaviour target)
        {
            _balls.Remove(target);
            Destroy(target.gameObject);

            SortBalls(TryMerge);
            // Unity destroys objects at the end of the frame, so BallMerged handlers still get a
            // usable target.
            BallMerged?.Invoke(target, false);
            VibrationController.Vibrate(VibrationIntensity.Normal);
            IdfaController.TryToInitiateAuthorization(false, false);
            Merged?.Invoke();
        }

        /// <summary>
        /// At least two balls are needed because each step swaps two of them.
        /// </summary>
        private void ShuffleBalls(int shuffleAmount)
        {
            if (_balls.Count > 1)
            {
                StartCoroutine(ShuffleBallPairs(shuffleAmount));
            }
        }

        /// <summary>
        /// Each step swaps two random balls in _balls, tweens the ring into the new order and waits
        /// half a second; after all steps a merge is tried because the swaps may have made equal
        /// neighbours.
        /// </summary>
        private IEnumerator ShuffleBallPairs(int shuffleAmount)
        {
            // A copy is shuffled so _balls keeps its ring order and only the two chosen entries
            // change place.
            var tempList = new List<BallBehaviour>(_balls);
            for (int i = 0; i < shuffleAmount; i++)
            {
                tempList.Shuffle();

                int firstIndex = _balls.IndexOf(tempList[0]);
                int secondIndex = _balls.IndexOf(tempList[1]);

                BallBehaviour tempBehaviour = _balls[firstIndex];
                _balls[firstIndex] = _balls[secondIndex];
                _balls[secondIndex] = tempBehaviour;

                SortBalls();

                yield return new WaitForSeconds(.5f);
            }

            TryMerge();
        }

        /// <summary>
        /// Stops each ball's tweens before destroying it, then rebuilds the ring from the saved
        /// list through Initialize, which also resets Merging.
        /// </summary>
        private void OnUndoUsed()
        {
            foreach (BallBehaviour ballBehaviour in _balls)
            {
                Transform t = ballBehaviour.transform;
                t.DOKill();
                Destroy(ballBehaviour.gameObject);
            }

            _balls.Clear();
            Initialize();
        }

        /// <summary>
        /// Position on a horizontal circle around _center for an angle in degrees.
        /// </summary>
        private Vector3 CalculatePosition(float angle)
        {
            float fillRatio = Mathf.Clamp(
               _balls.Count / (float)BallPosCalcDenominator
               , 0f
               , 1f);

            // Radius grows with the ball count. Example with the defaults 0.5 and 2: ten balls
            // give ratio 0.5 and radius 1.25; twenty or more give 2.
            float radius = _radiusMin + (_radiusMax - _radiusMin) * fillRatio;

            // Rotating world forward about the up axis puts 0 degrees along +Z and 90 degrees
            // along +X.
            return _center.position + Quaternion.Euler(Vector3.up * angle) * Vector3.forward * radius;
        }

        /// <summary>
        /// Scans neighbour pairs around the ring and returns the first pair with equal numbers.
        /// </summary>
        private bool GetMergeableBalls(out BallBehaviour first, out BallBehaviour second)
        {
            //loop until foreach because of instantiated rainbow, or an exception would occur
            for (int i = 0; i < _balls.Count; i++)
            {
                // The last step pairs the first ball with the last one to close the ring, with
                // first and second taken in reverse list order.
                first = i == _balls.Count - 1 ? _balls[0] : _balls[i];
                second = i == _balls.Count - 1 ? _balls[i] : _balls[i + 1];

                switch (first.ballType)
                {
                    case EBallType.Normal:
                        //nothing happens
                        break;
                    case EBallType.Rainbow:
                        //instantiate second for the first one, and kill first one
                        //save first index
                        int index = _balls.IndexOf(first);
                        BallBehaviour temp = Instantiate(
                            second,
                            first.transform.position,
                            first.transform.rotation,
                            first.transform.parent);
                        // The clone of the neighbour takes the rainbow ball's list slot before the
                        // rainbow is destroyed.
                        _balls[index] = temp;
                        first.transform.DOKill();
                        Destroy(first.gameObject);
                        first = temp;

                        break;
                    // Any type other than Normal or Rainbow throws.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                switch (second.ballType)
                {
                    case EBallType.Normal:
                        //nothing happens
                        break;
                    case EBallType.Rainbow:
                        //instantiate first for the second one, and kill second one
                        //save second index
                        int index = _balls.IndexOf(second);
                        BallBehaviour temp = Instantiate(
                            first,
                            second.transform.position,
                            second.transform.rotation,
                            second.transform.parent);
                        _balls[index] = temp;
                        second.transform.DOKill();
                        Destroy(second.gameObject);
                        second = temp;

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                if (first.Number == second.Number)
                    return true;
            }
            // No pair was found, so both outputs are null.
            first = null;
            second = null;
            return false;
        }
    }
}
