/*
 * Drives a floating balloon that carries a UI button across the screen and bursts when its reward
 * is claimed or when its route ends. Initialize shows the button with a grow-in scale tween and
 * then chains movement tweens: a straight move to the path's first waypoint, a speed-based sweep
 * along the path, and a final move to the end point. A separate, repeating tween moves the child
 * transform around, and each of its updates projects the child's world position to screen space
 * for the button. Bursting raises the static Burst event with the claimed flag, then Dispose kills
 * the tweens, hides the button, unsubscribes and destroys the object.
 */
using System;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Behaviours
{
    public class MultiplierBalloonBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform _child;
        [SerializeField]
        private Sprite _normalIcon, _rewardedIcon;
        [Header("Scale Animation")]
        [SerializeField]
        private float _startScale;
        [SerializeField]
        private float _defaultScale;
        [SerializeField]
        private float _scaleDuration;
        [Header("Floating Animation")]
        [SerializeField]
        private float _floatingSpeed;
        [SerializeField]
        private float _floatingRange;
        
        private float _moveSpeed;
        private float _startTime;
        private bool _multiplierClaimed;
        
        private Tweener _moveTween;
        private Tweener _floatingTween;
        private Tweener _scaleTween;
        private Button _button;

        /// <summary>
        /// Looks up Camera.main on first use and reuses it afterwards.
        /// </summary>
        private Camera Camera => _camera ?? (_camera = Camera.main);
        
        private Camera _camera;

        public static event Action<bool> Burst;

        /// <summary>
        /// Backed by a PlayerPrefs integer that defaults to 1, so it reads true until something is
        /// stored. The setter ignores the assigned value and always stores 0, so after any
        /// assignment the getter returns false.
        /// </summary>
        public static bool IsFirstTime
        {
            get => PlayerPrefs.GetInt("baloonMultiplierClaimed", 1) == 1;
            set => PlayerPrefs.SetInt("baloonMultiplierClaimed", 0);
        }

        public void Initialize(float moveSpeed, CinemachinePath path, Vector3 endPoint, Button button)
        {
            _button = button;
            
            // Must come after _button is assigned, because it writes the button's screen position.
            OnBalloonPositionUpdate();
            
            Scripts.Views.Elements.MultiplierBalloonElement.BalloonMultiplierClaimed += OnMultiplierClaimed;
            // The icon depends on the stored first-time flag, read each time a balloon starts.
            _button.image.sprite = IsFirstTime ? _normalIcon : _rewardedIcon;
            _button.transform.localScale = Vector3.one * _startScale;
            _scaleTween = _button.transform.DOScale(1f, _scaleDuration).SetEase(Ease.OutBack);
            _button.gameObject.SetActive(true);
            _startTime = Time.realtimeSinceStartup;
            _moveSpeed = moveSpeed;
            // Waypoint positions are local to the path, so the path transform's position is added
            // to get a world-space target.
            MoveTo(path.m_Waypoints[0].position + path.transform.position, () => PathMovement(path, endPoint));
            FloatingAnimation();
        }

        public void BurstBaloon()
        {
            Burst?.Invoke(_multiplierClaimed);
            Dispose();
        }
        
        private void OnMultiplierClaimed()
        {
            _multiplierClaimed = true;
            BurstBaloon();
        }

        private void PathMovement(CinemachinePath path, Vector3 endPoint)
        {
            // Tweens a distance from 0 to PathLength in world units, and dividing by PathLength
            // gives the 0 to 1 normalized position the path evaluates. Because the tween is speed
            // based, _moveSpeed is in units per second: a 10-unit path at speed 5 takes 2 seconds.
            _moveTween = DOTween.To(() => 0f, current =>
                    transform.position = path.EvaluatePositionAtUnit(current / path.PathLength,
                        CinemachinePathBase.PositionUnits.Normalized), path.PathLength, _moveSpeed)
                .SetUpdate(UpdateType.Fixed)
                .SetSpeedBased(true)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    MoveTo(endPoint, () =>
                    {
                        // Reaching the end point without a claim bursts with false.
                        _multiplierClaimed = false;
                        BurstBaloon();
                    });
                });
        }

        private void MoveTo(Vector3 destination, Action onComplete)
        {
            _moveTween = transform.DOMove(destination, _moveSpeed)
                .SetUpdate(UpdateType.Fixed)
                .SetSpeedBased(true)
                .SetEase(Ease.Linear)
                .OnComplete(() => onComplete?.Invoke());
        }

        private void FloatingAnimation()
        {
            // Picks a random heading in the horizontal plane at distance _floatingRange. For
            // example, a heading of 90 degrees with range 0.5 gives the local target (0, 0, -0.5).
            // Each completion calls this method again, so the child keeps drifting to new random
            // points.
            var floatingDistanceVector = Quaternion.Euler(Vector3.up * UnityEngine.Random.Range(0f, 360f)) * (Vector3) Vector2.right * _floatingRange;
            _floatingTween = _child.DOLocalMove(floatingDistanceVector, _floatingSpeed)
                .SetUpdate(UpdateType.Fixed)
                .OnUpdate(OnBalloonPositionUpdate)
                .SetSpeedBased(true)
                .SetEase(Ease.Linear)
                .OnComplete(FloatingAnimation);
        }

        private void OnBalloonPositionUpdate()
        {
            _button.transform.position = Camera.WorldToScreenPoint(_child.position);
        }

        /// <summary>
        /// The tweens are killed before the object is destroyed, so no completion callback from
        /// them fires afterwards.
        /// </summary>
        public void Dispose()
        {
            _moveTween?.Kill();
            _floatingTween?.Kill();
            _scaleTween?.Kill();
            
            _button.gameObject.SetActive(false);
            
            // Unsubscribing from the static event stops a later claim from reaching this destroyed
            // balloon.
            Scripts.Views.Elements.MultiplierBalloonElement.BalloonMultiplierClaimed -= OnMultiplierClaimed;
            Destroy(gameObject);
        }
    }
}
