/*
 * Runs a timed score multiplier whose end time is stored in PlayerData.BonusEndTime as an
 * invariant-culture string, so a bonus resumes after restart. Start waits for data to load, then
 * resumes the countdown or clears the bonus. StartTimer begins or extends a bonus by
 * source-specific minutes, and a claimed balloon also sets the multiplier to 2. The Timer
 * coroutine updates the remaining time every real second and finally calls OnTimerFinished, which
 * resets the multiplier to 1 and clears the stored end time.
 */
using System;
using System.Collections;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Assets.Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.Views.Elements;

namespace Game.Scripts.Controllers
{
    public class MultiplierController : SingletonBehaviour<MultiplierController>
    {
        /// <summary>
        /// Remaining bonus time, refreshed at most once per second while the countdown runs.
        /// </summary>
        public TimeSpan timer { get; private set; }
        public bool IsTimerActive => _isTimerRunning;
        public const int Multiplier = 2;

        private bool _isTimerRunning;
        private UnityEngine.Coroutine _timerRoutine;

        public static event Action OnMultiplierStarted;
        public static event Action OnMultiplierEnded;
        
        protected override void OnAwake()
        {
            
        }

        private void Start()
        {
            GameController.Instance.DoAfterDataLoaded(() =>
            {
                if (string.IsNullOrEmpty(PlayerData.BonusEndTime) == false)
                {
                    _timerRoutine = StartCoroutine(Timer(DateTime.Parse(PlayerData.BonusEndTime,
                        System.Globalization.CultureInfo.InvariantCulture), OnTimerFinished));
                }
                else
                {
                    OnTimerFinished();
                }
            });
        }
        private void OnEnable()
        {
            MultiplierBalloonElement.BalloonMultiplierClaimed += OnBalloonMultiplierClaimed;
        }

        private void OnDisable()
        {
            MultiplierBalloonElement.BalloonMultiplierClaimed -= OnBalloonMultiplierClaimed;
        }

        #region Timer

        /// <summary>
        /// Multiplier creation for given source.
        /// </summary>
        public void StartTimer(MultiplierSource source)
        {
            DateTime bonusEndTime = new();
            var isBonusActive = false;

            // A still-running bonus is extended rather than replaced: with 3 minutes left and 5
            // added, 8 minutes remain. Otherwise the new bonus counts from now.
            if (string.IsNullOrEmpty(PlayerData.BonusEndTime) == false)
            {
                bonusEndTime = DateTime.Parse(PlayerData.BonusEndTime, System.Globalization.CultureInfo.InvariantCulture);
                isBonusActive = bonusEndTime > GameController.Instance.ServerTimeNow;
            }

            // A source not handled below adds 0 minutes.
            var time = 0;
            switch (source)
            {
                case MultiplierSource.Shuffle:
                    time = Singleton<GameConfig>.Instance.ShuffleBonusMultiplierTime;
                    break;

                case MultiplierSource.Combo:
                    time = Singleton<GameConfig>.Instance.ComboBonusMultiplierTime;
                    break;

                case MultiplierSource.Balloon:
                    time = Singleton<GameConfig>.Instance.BalloonBonusMultiplierTime;
                    break;
            }

            // Stops the previous countdown so only one coroutine updates the timer and
            // BonusEndTime.
            if (_timerRoutine != null) StopCoroutine(_timerRoutine);
            if (isBonusActive)
                _timerRoutine = StartCoroutine(Timer(bonusEndTime.AddMinutes(time), OnTimerFinished));
            else
                _timerRoutine = StartCoroutine(Timer(GameController.Instance.ServerTimeNow.AddMinutes(time),
                    OnTimerFinished));
        }

        private void OnTimerFinished()
        {
            _isTimerRunning = false;
            PlayerData.CurrentMultiplier = 1;
            PlayerData.BonusEndTime = "";
            OnMultiplierEnded?.Invoke();
        }

        private void OnBalloonMultiplierClaimed()
        {
            if (PlayerData.CurrentMultiplier != Multiplier) PlayerData.CurrentMultiplier = Multiplier;
            StartTimer(MultiplierSource.Balloon);
        }

        private IEnumerator Timer(DateTime targetTime, Action onComplete)
        {
            // A target already past ends at once, without raising OnMultiplierStarted.
            if (targetTime < GameController.Instance.ServerTimeNow)
            {
                onComplete?.Invoke();
                yield break;
            }

            _isTimerRunning = true;
            OnMultiplierStarted?.Invoke();
            // Stored before the loop so a restart mid-bonus can resume from the same end time.
            PlayerData.BonusEndTime = targetTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
            while (targetTime > GameController.Instance.ServerTimeNow)
            {
                timer = targetTime - GameController.Instance.ServerTimeNow;

                // Real-time waits keep counting when the game's time scale is changed.
                yield return new UnityEngine.WaitForSecondsRealtime(1f);
            }

            _timerRoutine = null;
            onComplete?.Invoke();
        }

        #endregion
    }
}
