/*
 * Holds the ball the player aims and throws, and spawns a replacement after each throw. Once the
 * sorting controller is initialized, it recreates the last saved ball. Throw converts the aim
 * direction to an angle, raises BallThrown, then waits for one BallsSorted result and spawns a new
 * ball if that result is false. Undo and power-up events replace the current ball. When the
 * controller reports no mergeable ball, a coroutine keeps auto-throwing until four balls are on
 * the board. The thrown ball is saved before each throw and on quit.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Game.Scripts.Views.Elements;
using DG.Tweening;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.Views.Elements;
using RocketCoroutine;
using UnityEngine;
using Rocket.Controllers;
using Random = UnityEngine.Random;

namespace Game.Scripts.Behaviours
{
    public class ThrowingBallBehaviour : MonoBehaviour
    {
        [SerializeField]
        private BallBehaviour[] _ballPrefabs;
        [SerializeField]
        private BallSortingController _ballSortingController;
        
        /// <summary>
        /// Static, so CurrentBall and the static events expose the same ball to other code.
        /// </summary>
        private static BallBehaviour _ball;
        /// <summary>
        /// Set on each throw and cleared by an undo, so after a throw at most one undo is accepted.
        /// </summary>
        private bool _canUndo = true;

        public static event Action<BallBehaviour, float> BallThrown;
        public static event Action<EBallType> BallChanged;

        public static BallBehaviour CurrentBall => _ball;
        
        private void Start()
        {
            _ballSortingController.DoAfterInitialize(() =>
            {
                CreateBall(PlayerData.LastThrowingBall, PlayerData.LastThrowingBallType);
            });

            UndoElement.UndoUsed += OnUndoUsed;
            
            RainbowBallElement.PowerUpBallUsed += OnPowerUpBallUsed;
            PopOneElement.PowerUpBallUsed += OnPowerUpBallUsed;
            
            BallSortingController.NoMergeableBall += AddNewBalls;
        }
        
        private void OnDestroy()
        {
            BallSortingController.BallsSorted -= OnBallsSorted;
            
            UndoElement.UndoUsed -= OnUndoUsed;
            
            RainbowBallElement.PowerUpBallUsed -= OnPowerUpBallUsed;
            PopOneElement.PowerUpBallUsed -= OnPowerUpBallUsed;
            
            BallSortingController.NoMergeableBall -= AddNewBalls;
        }

        private void CreateBall(int ballNumber = -1, EBallType nextBallType = EBallType.Normal)
        {
            // Plays the spawn effect: the ball scales from zero to 0.6 and the material's metallic
            // value fades from 1 to 0 over 0.35 seconds, with a soft vibration.
            void CreateBallInternal()
            {
                _ball.transform.localScale = Vector3.zero;
                _ball.gameObject.SetActive(true);
                _ball.transform.DOScale(0.6f, 0.35f).SetEase(Ease.InSine);

                var material = _ball.GetComponent<MeshRenderer>().material;
                material.SetFloat("_Metallic", 1f);
                material.DOFloat(0f, "_Metallic", 0.35f).SetEase(Ease.InSine);
                VibrationController.Vibrate(VibrationIntensity.Soft);
            }
            
            // Takes the first prefab whose type matches the requested type.
            var prefab = _ballPrefabs.FirstOrDefault(x => x.ballType == nextBallType);

            _ball = Instantiate(prefab, Vector3.zero, prefab.transform.rotation, transform.parent);

            switch (nextBallType)
            {
                case EBallType.Normal:
                    // For a normal ball, the tutorial always gives 1, a positive saved number is
                    // reused, and otherwise the number is random within the current power bounds.
                    // Any other type gets 0.
                    if (PlayerData.IsTutorial)
                    {
                        _ball.Number = 1;
                    }
                    else if(ballNumber > 0)
                    {
                        _ball.Number = ballNumber;
                    }
                    else
                    {
                        var powerBounds = GameController.Instance.GetCurrentPowerBounds();
                        _ball.Number = Random.Range(powerBounds.minValue, powerBounds.maxValue);
                    }
                    break;
                default:
                    _ball.Number = 0;
                    break;
            }
            
            CreateBallInternal();
            
            BallChanged?.Invoke(nextBallType);
        }

        public void Simulate(Vector3 direction)
        {
            // Ignores aiming while the ball is still being tweened, for example during its spawn
            // scale.
            if (DOTween.IsTweening(_ball.transform))
            {
                return;
            }
            
            // Converts the direction to a clockwise angle from forward around the up axis, in the
            // range 0 to 360. Vector3.right gives -90, which is negated to 90, and Vector3.back
            // gives 180.
            var angle = Vector3.SignedAngle(direction, Vector3.forward, Vector3.up);
            angle = -angle;
            if(angle < 0)
            {
                angle += 360f;
            }
            _ballSortingController.PossibleMerge(angle, _ball.ballType);
        }

        public void Throw(Vector3 direction)
        {
            if (direction == Vector3.zero)
            {
                return;
            }
            
            if (!_ball)
            {
                return;
            }

            if (DOTween.IsTweening(_ball.transform))
            {
                return;
            }
            
            // Saved before the throw so an undo can rebuild this same ball.
            SaveLastThrowingBall();
            
            var angle = Vector3.SignedAngle(direction, Vector3.forward, Vector3.up);
            angle = -angle;
            if(angle < 0)
            {
                angle += 360f;
            }

            if (_ball)
            {
                BallThrown?.Invoke(_ball, angle);
            }
            
            // Subscribed once per throw. OnBallsSorted removes itself, so each throw handles
            // exactly one result.
            BallSortingController.BallsSorted += OnBallsSorted;

            _canUndo = true;
        }

        private void OnBallsSorted(bool status)
        {
            BallSortingController.BallsSorted -= OnBallsSorted;
            
            // A true status means no new ball is created here.
            if (status)
            {
                return;
            }
            
            CreateBall();
        }

        private void AddNewBalls()
        {
            // Does nothing when the board holds no balls.
            if (_ballSortingController.Balls.Count == 0 || CoroutineController.IsCoroutineRunning(AddNewBallsCoroutine()))
            {
                return;
            }

            AddNewBallsCoroutine().StartCoroutine();
        }

        private IEnumerator AddNewBallsCoroutine()
        {
            // Each pass waits for merging to stop and for the current ball to finish tweening,
            // then throws it to the right at angle 90 and waits for the merge again.
            while (_ballSortingController.Balls.Count < 4)
            {
                yield return new WaitUntil(() => !BallSortingController.Merging);
                
                if (_ball)
                {
                    yield return new WaitUntil(() => !DOTween.IsTweening(_ball.transform));
                }

                Throw(Vector3.right);
                yield return new WaitUntil(() => !BallSortingController.Merging);
            }
        }

        private void OnUndoUsed()
        {
            if (!_canUndo)
            {
                return;
            }

            if (_canUndo)
            {
                _canUndo = false;
            }

            // Stops the ball's tweens before destroying it, so none of them keep running on the
            // removed ball.
            _ball.transform.DOKill();
            Destroy(_ball.gameObject);
            CreateBall(PlayerData.LastThrowingBall, PlayerData.LastThrowingBallType);
        }
        
        private void OnPowerUpBallUsed(EBallType type)
        {
            _ball.transform.DOKill();
            Destroy(_ball.gameObject);
            // Passing -1 skips the saved-number branch. A non-normal type gets number 0.
            CreateBall(-1, type);
        }

        private void SaveLastThrowingBall()
        {
            PlayerData.LastThrowingBall = _ball.Number;
            PlayerData.LastThrowingBallType = _ball.ballType;
        }

        private void OnApplicationQuit()
        {
            SaveLastThrowingBall();
        }
    }
}
