/*
 * Scores ball merges and turns score into player levels. Each merge raised by
 * BallSortingController goes through UpdateScore, which applies the power-up halving, a combo
 * bonus and the config and player multipliers, then adds the points to PlayerData.Score. After
 * every score change, CheckCanLevelUp moves two separate level tracks (lifetime PlayerLevel and
 * PlayerSessionLevel) using the thresholds cached in the four threshold fields, and reports to the
 * level bar. A combo coroutine waits for merging to stop, may offer a MultiplyPopup for the
 * combo's total points, and then resets the combo state; an accepted popup feeds its points back
 * through AddPointsFromMultiplier.
 */
using System;
using System.Collections;
using Assets.Game.Scripts.Models;
using Game.Scripts.Behaviours;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using Game.Scripts.UI.Popups;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using RocketCoroutine;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RocketLog;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class ScoreController : SingletonBehaviour<ScoreController>
    {
        public static Action<float> OnScoreChange;
        public delegate void LevelUpDelegate(int levelupCount, float fillAmount);
        private RocLog Log = new RocLog("ScoreController");

        /// <summary>
        /// Running total of resultPoints for every merge in the current combo, not just the latest
        /// one; ComboCoroutine reads it for the popup and then zeroes it.
        /// </summary>
        private ScientificFloat _pointsGainedFromLastMerge = ScientificFloat.Zero;
        /// <summary>
        /// Merges counted since the combo started; the first merge makes it 1, and ComboCoroutine
        /// resets it to 0 once merging stops.
        /// </summary>
        private float _comboCounter = 0f;
        public static event LevelUpDelegate UpdateLevelBar;
        public static event Action<int> OnComboMerge;
        
        /// <summary>
        /// Score values bounding the lifetime PlayerLevel; refreshed by SetThresholds whenever that
        /// level changes.
        /// </summary>
        private ScientificFloat _currentLevelThreshold;
        private ScientificFloat _nextLevelThreshold;
        
        /// <summary>
        /// Same bounds for PlayerSessionLevel, compared against SessionScore instead of Score.
        /// </summary>
        private ScientificFloat _sessionCurrentLevelThreshold;
        private ScientificFloat _sessionNextLevelThreshold;
        public delegate void PointsGainedDelegate(MergeData merge);

        public event PointsGainedDelegate OnPointsGained;
        
        protected override void OnAwake()
        {
            // Setup needs GameData and PlayerData, so subscriptions and thresholds wait until data
            // has loaded.
            GameController.Instance.DoAfterDataLoaded(OnGameInitialized);
        }
        
        private void OnGameInitialized()
        {
            // Drops itself from Initialized so a later raise cannot subscribe UpdateScore and
            // OnSessionReset a second time.
            GameController.Instance.Initialized -= OnGameInitialized;
            BallSortingController.BallMerged += UpdateScore;
            PlayerData.SessionReset += OnSessionReset;
            
            SetThresholds();
            SetSessionThresholds();
        }
        
        #region Events
        void OnDisable()
        {
            BallSortingController.BallMerged -= UpdateScore;
            PlayerData.SessionReset -= OnSessionReset;
        }
        #endregion
        
        private void SetThresholds()
        {
            _currentLevelThreshold = GameController.Instance.GameData.GetCurrentLevelThreshold(PlayerData.PlayerLevel);
            _nextLevelThreshold = GameController.Instance.GameData.GetNextLevelThreshold(PlayerData.PlayerLevel);
        }
        
        private void SetSessionThresholds()
        {
            _sessionCurrentLevelThreshold = GameController.Instance.GameData.GetCurrentLevelThreshold(PlayerData.PlayerSessionLevel);
            _sessionNextLevelThreshold = GameController.Instance.GameData.GetNextLevelThreshold(PlayerData.PlayerSessionLevel);
        }

        #region Utils
        private bool CheckForHighScore()
        {
            // A score equal to the high score still counts as a new high score and is written
            // back.
            if (PlayerData.Score < PlayerData.HighScore)
                return false;
            PlayerData.HighScore = PlayerData.Score;
            return true;
        }
        
        private void CheckCanLevelUp()
        {
            // Percentages are fractions of the current level span, so a value of 1 or more means
            // at least one threshold was crossed. Example: thresholds 100 and 200 with score 250
            // give 1.5, so one level up and a fill of 0.5 before the thresholds are recomputed.
            var currentPercentage = GetCurrentPercentage();
            var sessionPercentage = GetSessionPercentage();
            var sessionLevelUpCount = (int)Mathf.Floor(sessionPercentage);

            var currentLevelUpCount = (int)Mathf.Floor(currentPercentage);
            var fillAmount = currentPercentage - currentLevelUpCount;
            
            if (currentLevelUpCount > 0)
            {
                PlayerData.PlayerLevel += currentLevelUpCount;
                SetThresholds();
                
                // After the level rises, the fill is measured against the new level's thresholds;
                // the fractional part from the old span would not match the new span.
                fillAmount = GetCurrentPercentage();
            }

            // The session track raises its level silently; only the lifetime track is reported to
            // the level bar.
            if (sessionLevelUpCount > 0)
            {
                PlayerData.PlayerSessionLevel += sessionLevelUpCount;
                SetSessionThresholds();
            }
            
            // Raised on every score change, with a count of 0 when no level was gained, so the bar
            // refreshes its fill either way.
            UpdateLevelBar?.Invoke(currentLevelUpCount, fillAmount);
        }
        
        public float GetSessionPercentage()
        {
            // Fraction of the session level span that SessionScore has covered; ScientificFloat is
            // converted to double and then to float for UI use.
            var range = _sessionNextLevelThreshold - _sessionCurrentLevelThreshold;
            var score = PlayerData.SessionScore - _sessionCurrentLevelThreshold;
            return (float)(double)(score / range);
        }
        
        public float GetCurrentPercentage()
        {
            var range = _nextLevelThreshold - _currentLevelThreshold;
            var score = PlayerData.Score - _currentLevelThreshold;
            return (float)(double)(score / range);
        }

        private ScientificFloat CheckForCombo(ScientificFloat score)
        {
            // Counted before the bonus is computed, so the first merge of a combo gets no bonus.
            _comboCounter++;
            if (!CoroutineController.IsCoroutineRunning(ComboCoroutine()))
                CoroutineController.StartCoroutine(ComboCoroutine());

            // Each merge after the first adds 20% of its points per extra merge. Example: the
            // third merge in a combo with 10 points gets 10 × (2 × 0.2) = 4 bonus points.
            const float comboMultiplierModifier = .2f;
            if (_comboCounter > 1)
            {
                OnComboMerge?.Invoke((int) _comboCounter);
                return score * ((_comboCounter - 1) * comboMultiplierModifier);
            }
            return 0;
        }

        private IEnumerator ComboCoroutine()
        {
            // Waits until all chained merges finish, so one combo covers the whole merge chain.
            while (BallSortingController.Merging)
                yield return new WaitForFixedUpdate();

            if (_comboCounter > Singleton<GameConfig>.Instance.ComboCountForRewardPopupActive)
            {
                // Copy of the combo's total points, taken before the field is reset below, passed
                // to the popup as the amount to multiply.
                var pointsGainedEachMergeInCombo = new ScientificFloat(_pointsGainedFromLastMerge.Prefix, _pointsGainedFromLastMerge.Power);
                
                Nav.Popup.Register(new MultiplyPopupParams((pointsGainedEachMergeInCombo), name: "MultiplyPopup"));
                Nav.Popup.GetPopupView("MultiplyPopup").Closed += OnMultiplyPopupClosed;
            }
            // Combo state is cleared whether or not a popup was shown, so the next merge starts a
            // new combo.
            _pointsGainedFromLastMerge = ScientificFloat.Zero;
            _comboCounter = 0;
        }

        private void OnMultiplyPopupClosed(bool result)
        {
            Nav.Popup.GetPopupView("MultiplyPopup").Closed -= OnMultiplyPopupClosed;
            // A declined or dismissed popup adds nothing.
            if (!result)
                return;

            MultiplyPopup view = Nav.Popup.GetPopupView("MultiplyPopup") as MultiplyPopup;
            view.Closed -= OnMultiplyPopupClosed;

            if (view.MergeData != null)
                AddPointsFromMultiplier((MergeData)view.MergeData);

            // Cleared after use so the same MergeData cannot be added again.
            view.MergeData = null;
        }

        #endregion
        
        #region Update Score
        
        private void UpdateScore(BallBehaviour ball, bool powerUp)
        {
            const float powerUpMultiplier = 0.5f;
            // Power-up merges score half the ball number. Example: a ball numbered 8 merged by a
            // power-up gives 4, which becomes 4 plus its combo bonus, times ScoreMultiplier and
            // CurrentMultiplier.
            ScientificFloat newPoints = powerUp ? ball.Number * powerUpMultiplier : ball.Number;
            ScientificFloat resultPoints = (newPoints + CheckForCombo(newPoints)) * Singleton<GameConfig>.Instance.ScoreMultiplier * PlayerData.CurrentMultiplier;
            _pointsGainedFromLastMerge += resultPoints;
            
            // Listeners receive the points and the ball's world position before the score is
            // updated.
            OnPointsGained?.Invoke(new MergeData(resultPoints, ball.transform.position));
            PlayerData.Score += resultPoints;
            
            CheckCanLevelUp();
            CheckForHighScore();
        }

        /// <summary>
        /// Adds the points as given, with no combo or multiplier applied, then runs the same level
        /// and high-score checks as a merge.
        /// </summary>
        public void AddPointsFromMultiplier(MergeData data)
        {
            PlayerData.Score += data.PointsGained;
            
            Log.Debug($"<color=yellow>Points Gained From Multiplier : {data.PointsGained}</color>");
            
            OnPointsGained?.Invoke(data);
            
            CheckCanLevelUp();
            CheckForHighScore();
        }
        #endregion

        private void OnSessionReset()
        {
            // Both threshold pairs are reloaded because a session reset may change the level they
            // are based on.
            SetThresholds();
            SetSessionThresholds();
        }
    }
}
