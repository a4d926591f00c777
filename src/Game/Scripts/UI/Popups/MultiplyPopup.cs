/*
 * Offers a reward multiplier picked by a swinging arrow. On open the gauge swings back and forth
 * between 105 and -105 degrees, and pressing multiply freezes it and triggers a rewarded ad. On ad
 * success the arrow's angle picks a bonus area: it either multiplies the given points into
 * MergeData and closes as a success, or adds free rainbow-ball uses and closes with the result
 * false. Declining, or a failed ad, closes without a reward, and an interstitial may follow.
 * _waitingForAd blocks repeated presses while an ad is pending.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.Models;
using DG.Tweening;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using Game.Scripts.Utility.RewardedAds;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation.Models;
using RocketLog;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Popups
{
    public class MultiplyPopup : PopupView
    {
        [SerializeField] private Button _multiplyButton;
        [SerializeField] private Button _noThanksButton;
        [SerializeField] private RectTransform _gauge;
        [SerializeField] private Ease _easeType = Ease.InCubic;

        [SerializeField] private RewardedAdTrigger _rewardedTrigger;

        [SerializeField] private Text _pointsText;

        private float _startingRotation = 105;
        private float _endingRotation = -105;

        private bool _waitingForAd;
        private ScientificFloat _points;
        private List<BonusArea> _bonusAreas = new List<BonusArea>();
        private RocLog Log = new RocLog("MultiplyPopup", DebugLevels.Debug);

        /// <summary>
        /// Set only for a points bonus; for example, 200 points in the 5x area gives a MergeData of
        /// 1000 at the zero position.
        /// </summary>
        public MergeData? MergeData;

        protected override void Open(PopupParams popupParams)
        {
            if (popupParams is MultiplyPopupParams multiplyParams)
            {
                _points = multiplyParams.Points;
                _pointsText.text = _points.Beautify(2);
                _gauge.rotation = Quaternion.Euler(new Vector3(0, 0, _startingRotation));
                DefineAreaValues();
                ArrowMovement();
            }

            ReportManager.ReportRewardAdButtonShow();
            base.Open(popupParams);
        }

        /// <summary>
        /// Resets the gauge and the buttons after the base close, so the next open starts from the
        /// same state. An interstitial is considered only when result is false, which covers
        /// declining, a failed ad and the ball reward.
        /// </summary>
        private void Close(bool result)
        {
            IsSuccess = result;
            Close();
            if (!result && Singleton<GameConfig>.Instance.AdAfterPopupEnabled)
            {
                GameController.Instance.TryShowingInterstitial(false);
            }

            _gauge.rotation = Quaternion.Euler(new Vector3(0, 0, _startingRotation));
            _multiplyButton.interactable = true;
            _noThanksButton.interactable = true;
        }

        /// <summary>
        /// Four adjacent angle bands span the full swing from 105 to -105 degrees: 3x, 5x and 10x
        /// points, then a rainbow-ball reward in the narrowest band at the end of the swing.
        /// </summary>
        private void DefineAreaValues()
        {
            BonusArea bonusArea1 = new BonusArea(105, 56, BonusType.PointsBonus, 3);
            _bonusAreas.Add(bonusArea1);

            BonusArea bonusArea2 = new BonusArea(56, -38, BonusType.PointsBonus, 5);
            _bonusAreas.Add(bonusArea2);

            BonusArea bonusArea3 = new BonusArea(-38, -81, BonusType.PointsBonus, 10);
            _bonusAreas.Add(bonusArea3);

            BonusArea bonusArea4 = new BonusArea(-81, -105, BonusType.BallReward, Singleton<GameConfig>.Instance.BonusRainbowBallRewardAmount);
            _bonusAreas.Add(bonusArea4);
        }

        public void MultiplyButtonPressed()
        {
            if (_waitingForAd)
            {
                return;
            }
            else
            {
                // Stopping the tween first fixes the angle that OnAdFinished reads once the ad
                // ends.
                Stop();
                _multiplyButton.interactable = false;
                _noThanksButton.interactable = false;
                _waitingForAd = true;
                _rewardedTrigger.OnSuccess(() =>
                   {
                       OnAdFinished();
                       _rewardedTrigger.Dispose();
                       _waitingForAd = false;
                   }).OnFail(() =>
                   {
                       _multiplyButton.interactable = true;
                       _noThanksButton.interactable = true;
                       NoThanks();
                       _rewardedTrigger.Dispose();
                       _waitingForAd = false;
                   }).RewardType("额外翻倍奖励").Trigger();
            }
        }

        public void NoThanks()
        {
            Stop();
            Close(false);
        }

        private void ArrowMovement()
        {
            // From(start) makes each pass begin at 105 degrees. A loop count of -1 with Yoyo keeps
            // the arrow swinging until Stop kills the tween.
            _gauge.DORotate(new Vector3(0, 0, _endingRotation), Singleton<GameConfig>.Instance.BonusArrowMoveTime, RotateMode.FastBeyond360)
                .From(new Vector3(0, 0, _startingRotation), true, false).SetEase(_easeType).SetLoops(-1,LoopType.Yoyo);
        }

        private void Stop()
        {
            _gauge.DOKill();
        }

        private BonusArea GetCurrentAreaFromList(float angle)
        {
            return _bonusAreas.FirstOrDefault(x => x.IsArrowInArea(angle));
        }

        private void OnAdFinished()
        {
            // eulerAngles.z lies in 0..360, while the area bounds are signed. DeltaAngle maps, for
            // example, 300 to -60, which lies between the -38 and -81 bounds of the 10x band.
            float normalizedAngle = Mathf.DeltaAngle(0, _gauge.eulerAngles.z);
            var area = GetCurrentAreaFromList(normalizedAngle);
            var rewardType = area.BonusType;
            switch (rewardType)
            {
                case BonusType.PointsBonus:
                    ScientificFloat totalReward = _points * (ScientificFloat)area.RewardAmount;
                    MergeData = new MergeData(totalReward,Vector3.zero);
                    Close(true);
                    break;
                case BonusType.BallReward:
                    PlayerData.RainbowBallFreeUsages += area.RewardAmount;
                    Close(false);
                    break;
            }
        }
    }
}
