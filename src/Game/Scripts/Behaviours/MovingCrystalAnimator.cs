/*
 * A singleton that flies a set of crystal objects to a target point. Move resets every crystal,
 * then handles each one in turn, staggered by 0.05 seconds per index. Each crystal is scattered by
 * a random offset, pauses, flies to the target, then is hidden while a vibration plays. The first
 * and last crystals by index raise the two optional callbacks.
 */
using System;
using System.Collections.Generic;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Rocket.Controllers;
using DG.Tweening;
using RalriNex.Packages.LevelSystem;
using UnityEngine;

namespace Game.Scripts.Behaviours
{
    public class MovingCrystalAnimator : SingletonBehaviour<MovingCrystalAnimator>
    {
        [SerializeField] private List<GameObject> _crystals;
        [SerializeField] private Transform _targetPosition;
        private readonly Vector3 _targetPositionOffset = new Vector3(0,0,0);


        private float _duration = 0;

        private event Action _firstCrystalCollected;
        private event Action _lastCrystalCollected;

        private bool _hasTarget => _targetPosition != null;
        
        public void Move(Action onFirstCrystalCollected = null, Action onLastCrystalCollected = null)
        {
            ResetCrystals();
            // The callbacks are stored in fields, so a later Move replaces those of an earlier one
            // that is still running.
            _firstCrystalCollected = () => { onFirstCrystalCollected?.Invoke(); };
            _lastCrystalCollected = () => { onLastCrystalCollected?.Invoke(); };
            var crystalDelay = 0.0f;
            for (var i = 0; i < _crystals.Count; i++)
            {
                var crystal = _crystals[i];
                crystal.gameObject.SetActive(true);
                // The delay grows before it is used, so crystal 0 starts at 0.05 seconds and
                // crystal 3 at 0.2 seconds.
                crystalDelay += 0.05f;
                // Integer Random.Range excludes the maximum, so each offset runs from -150 to 149
                // on x and y, applied relative to the reset local position.
                var randomPosition = new Vector3(UnityEngine.Random.Range(-150, 150), UnityEngine.Random.Range(-150, 150), 0);
                var crystalIndex = i;
                crystal.gameObject.SetActive(true);
                crystal.transform.DOLocalMove(randomPosition, 0.5f).SetRelative().OnComplete(() =>
                {
                    // Every flight lasts 1 second after a 0.2 second delay regardless of distance,
                    // so crystals arrive in index order; _duration records this length for
                    // GetDuration.
                    crystal.transform.DOMove(_targetPosition.position + _targetPositionOffset, _duration = 1).SetEase(Ease.InSine).SetDelay(0.2f).OnComplete(() =>
                   {
                       crystal.gameObject.SetActive(false);
                       crystal.transform.DOKill();
                       VibrationController.Vibrate(VibrationIntensity.Normal);
                       // The callbacks depend on index, not arrival; with a single crystal, both
                       // fire.
                       if (crystalIndex == 0)
                       {
                           _firstCrystalCollected?.Invoke();
                       }
                       if (crystalIndex == _crystals.Count - 1)
                       {
                           _lastCrystalCollected?.Invoke();
                       }

                   });
                }).SetDelay(crystalDelay);
            }
        }

        private void ResetCrystals()
        {
            foreach (GameObject c in _crystals)
            {
                c.transform.localPosition = Vector3.zero;
                c.transform.localScale = Vector3.one;
                c.gameObject.SetActive(false);
            }
        }

        public void SetTargetPosition(Transform target)
        {
            // Copies the position into the existing target transform rather than replacing it, so
            // later movement of the given target is not followed.
            _targetPosition.position = target.position;
        }

        public float GetDuration()
        {
            // Stays 0 until a crystal has finished its scatter step in some Move.
            return _duration;
        }

        protected override void OnAwake()
        {

        }
    }
}
