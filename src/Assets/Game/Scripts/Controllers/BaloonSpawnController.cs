/*
 * Spawns a multiplier balloon on a timer once a level's first ball sort happens, and tears it down
 * when the level is destroyed. After game data loads, and only if balloons are enabled, it listens
 * for that first sort. The first sort raycasts from the screen to the ground to get the flight
 * endpoints and speed, then starts a countdown measured against server time. A burst restarts the
 * countdown and, after a claim, persists the due time so a later first sort can resume the wait.
 * Level destruction disposes the balloon, stops the countdown and re-arms the first-sort listener.
 */
using System;
using System.Collections;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RalriNex.Packages.GizmosHelper;
using RocketLog;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

namespace Assets.Game.Scripts.Controllers
{
    public class BaloonSpawnController : MonoBehaviour
    {
        #region VARIABLES

        [SerializeField] private MultiplierBalloonBehaviour _baloonPrefab;
        [SerializeField] private RectTransform _spawnRectPoint;
        /// <summary>
        /// World height used for the spawn point, the destination point and the path transform, so
        /// the whole flight stays at one height.
        /// </summary>
        [SerializeField] private float _spawnHeight;
        [SerializeField] private LayerMask _groundLayer;
        [SerializeField] private CinemachinePath _baloonPath;
        /// <summary>
        /// Cancels out of the speed formula in Initialize, so the speed depends only on the
        /// measured distance and the configured duration.
        /// </summary>
        [SerializeField] private float _referenceScreenMoveDistance;

        [SerializeField] private Button _baloonButton;

        private RocLog Log = new RocLog(nameof(BaloonSpawnController), DebugLevels.Debug);
        private Camera _camera;

        /// <summary>
        /// Set by Initialize from ground raycasts; they keep their previous values if a raycast
        /// misses.
        /// </summary>
        private Vector3 _spawnPoint, _destinationPoint;
        /// <summary>
        /// Non-null while a countdown is pending; OnFirstSort checks it to avoid a second
        /// countdown, and OnGameOver uses it to stop the pending one.
        /// </summary>
        private Coroutine _spawnRoutine;
        private MultiplierBalloonBehaviour _activeBalloon;
        private float _moveSpeed;
        private Camera Camera => _camera ?? (_camera = Camera.main);

        #endregion

        #region METHODS
        

        private void Awake()
        {
            // The button starts hidden and is handed to each spawned balloon in SpawnBalloon.
            _baloonButton.gameObject.SetActive(false);
            // Subscribing waits for loaded data because the balloon switch comes from GameConfig;
            // when balloons are disabled nothing is subscribed and nothing spawns.
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(() =>
            {
                if (!Singleton<GameConfig>.Instance.BalloonEnabled)
                {
                    return;
                }

                MultiplierBalloonBehaviour.Burst += OnBalloonBurst;
                BallSortingController.BallsSorted += OnFirstSort;
            });
        }

        private void OnDestroy()
        {
            // These events are static, so they must be removed here or the destroyed controller
            // would still be invoked.
            MultiplierBalloonBehaviour.Burst -= OnBalloonBurst;
            LevelBehaviour.Destroyed -= OnGameOver;
            BallSortingController.BallsSorted -= OnFirstSort;
        }

        private void Initialize()
        {
            _baloonPath.transform.position = new Vector3(_baloonPath.transform.position.x,
                _spawnHeight, _baloonPath.transform.position.z);

            // Casts from the spawn rect's screen position; the ground hit supplies the spawn
            // point's x and z.
            var startRay = Camera.ScreenPointToRay(_spawnRectPoint.position);
            SingletonBehaviour<GizmosController>.Instance.DrawLine(new LineDebugPack(Color.green, "StartRay", startRay.origin, startRay.origin + startRay.direction * 20));
             
            // Limited to 20 units on the ground layer, trigger colliders included; on a miss the
            // speed is not recomputed.
            if (!Physics.Raycast(startRay, out RaycastHit groundHit, 20, _groundLayer, QueryTriggerInteraction.Collide))
            {
                Log.Error("Raycast couldn't collide with ground");
                return;
            }

            _spawnPoint = new Vector3(groundHit.point.x, _spawnHeight, groundHit.point.z);
            SingletonBehaviour<GizmosController>.Instance.DrawSphere(new SphereDebugPack(Color.green, .2f, "SpawnPoint", _spawnPoint));

            // Projects a world point (x 0, the rect's y, the spawn z) to get a screen y and depth
            // for the end ray.
            var endScreenPoint = Camera.WorldToScreenPoint(new Vector3(0, _spawnRectPoint.position.y, _spawnPoint.z));
            // Sets x to the screen width plus half the button width, so the destination lies just
            // beyond the right edge of the view.
            var endScreenPosition = new Vector3(Screen.width + _baloonButton.image.rectTransform.sizeDelta.x / 2, endScreenPoint.y, endScreenPoint.z);

            var endRay = Camera.ScreenPointToRay(endScreenPosition);
            SingletonBehaviour<GizmosController>.Instance.DrawLine(new LineDebugPack(Color.red, "EndRay", endRay.origin, endRay.origin + endRay.direction * 20));
            
            if (!Physics.Raycast(endRay, out RaycastHit endGroundHit, 20, _groundLayer, QueryTriggerInteraction.Collide))
            {
                Log.Error("Raycast couldnt collide with ground");
                return;
            }

            _destinationPoint = new Vector3(endGroundHit.point.x, _spawnHeight, endGroundHit.point.z);
            SingletonBehaviour<GizmosController>.Instance.DrawSphere(new SphereDebugPack(Color.red, .2f, "DestinationPoint", _destinationPoint));

            // Flight distance is spawn to first waypoint, plus path length, plus last waypoint to
            // destination; waypoints are offset by the path transform position.
            float currentDistance = Vector3.Distance(_spawnPoint,
                                        _baloonPath.m_Waypoints[0].position + _baloonPath.transform.position) +
                                    _baloonPath.PathLength +
                                    Vector3.Distance(
                                        _baloonPath.m_Waypoints[_baloonPath.m_Waypoints.Length - 1].position + _baloonPath.transform.position,
                                        _destinationPoint);
            // The result equals currentDistance / BaloonMovementDuration, e.g. 30 units over 10
            // seconds gives 3 units per second, so each flight takes the configured duration.
            float refSpeed = _referenceScreenMoveDistance / Singleton<GameConfig>.Instance.BaloonMovementDuration;
            _moveSpeed = refSpeed * (currentDistance / _referenceScreenMoveDistance);

            Log.Debug($"<color=yellow>currentDistance: {currentDistance} currentSpeed: {_moveSpeed}</color>");
        }

        private void SpawnBalloon()
        {
            // Kept so OnGameOver can dispose it.
            _activeBalloon = Instantiate(_baloonPrefab, _spawnPoint, Quaternion.identity);
            _activeBalloon.Initialize(_moveSpeed, _baloonPath, _destinationPoint, _baloonButton);
        }
        
        /// <summary>
        /// Both branches restart the countdown; a claim also persists the server time at which the
        /// next balloon is due.
        /// </summary>
        private void OnBalloonBurst(bool claimed)
        {
            if (claimed)
            {
                var spawnTimeForAfterClaim = SingletonBehaviour<GameController>.Instance.ServerTimeNow;
                spawnTimeForAfterClaim = spawnTimeForAfterClaim.AddSeconds(Singleton<GameConfig>.Instance.BalloonClaimSpawnDelay);
                // Stored as a string and read back with DateTime.Parse in OnFirstSort.
                PlayerData.BalloonBonusEndTime = spawnTimeForAfterClaim.ToString();
                _spawnRoutine = StartCoroutine(SpawnRoutine(Singleton<GameConfig>.Instance.BalloonClaimSpawnDelay));
            }
            else
            {
                _spawnRoutine = StartCoroutine(SpawnRoutine(Singleton<GameConfig>.Instance.BaloonSpawnInterval));
            }
        }
        
        /// <summary>
        /// Runs once per level: it unsubscribes itself here and OnGameOver re-subscribes it.
        /// </summary>
        private void OnFirstSort(bool sorted)
        {
            BallSortingController.BallsSorted -= OnFirstSort;
            Initialize();

            // An end time 40 seconds ahead starts a 40-second countdown; a past end time falls
            // through to the regular interval.
            if (!string.IsNullOrEmpty(PlayerData.BalloonBonusEndTime))
            {
                var endTime = DateTime.Parse(PlayerData.BalloonBonusEndTime);
                if (SingletonBehaviour<GameController>.Instance.ServerTimeNow < endTime)
                {
                    var totalSeconds = (float)(endTime - SingletonBehaviour<GameController>.Instance.ServerTimeNow).TotalSeconds;
                    
                    Log.Debug($"Remaining time to balloon spawn: {totalSeconds}");
                    _spawnRoutine = StartCoroutine(SpawnRoutine(totalSeconds));
                }
            }

            if (_spawnRoutine == null)
            {
                _spawnRoutine = StartCoroutine(SpawnRoutine(Singleton<GameConfig>.Instance.BaloonSpawnInterval));
            }
            // Subscribed only after the first sort, so destroying a level before any sort triggers
            // no teardown.
            LevelBehaviour.Destroyed += OnGameOver;
        }

        private void OnGameOver()
        {
            if (_activeBalloon != null)
            {
                _activeBalloon.Dispose();
            }
            LevelBehaviour.Destroyed -= OnGameOver;
            // Re-arms the first-sort hook so the next level recomputes the path and restarts the
            // countdown.
            BallSortingController.BallsSorted += OnFirstSort;
            
            if (_spawnRoutine != null)
            {
                StopCoroutine(_spawnRoutine);
                _spawnRoutine = null;
            }
        }

        /// <summary>
        /// Polls server time once per real-time second, so timeScale does not slow it and a spawn
        /// can lag the target by up to a second.
        /// </summary>
        private IEnumerator SpawnRoutine(float delay)
        {
            var targetTime = SingletonBehaviour<GameController>.Instance.ServerTimeNow.AddSeconds(delay);
            while (targetTime > SingletonBehaviour<GameController>.Instance.ServerTimeNow)
            {
                yield return new WaitForSecondsRealtime(1);
            }
            SpawnBalloon();
            // Cleared so OnFirstSort and OnGameOver see no pending countdown.
            _spawnRoutine = null;
        }
        

        #endregion
    }
}
