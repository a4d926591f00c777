/*
 * Shows a coin reward that can be claimed for free once a stored time has passed, and offers the
 * same coins through a rewarded ad before then. The next claim time is kept in ObscuredPrefs.
 * SetState turns it into a count of remaining seconds, which Update lowers each frame and
 * recomputes when it reaches zero. State changes go out through the static
 * HourlyRewardStateChanged event, and a static flag reports whether a countdown is running.
 */
using System;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Core.Tween;
using Game.Scripts.Models;
using Game.Scripts.Models.TweenParams;
using Game.Scripts.Utility.RewardedAds;
using Dranolio.Plugins.AssetManagement;
using Dranolio.Plugins.EventDispatcher;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanNavigation.Models.NotificationParams;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class HourlyRewardElement : MonoBehaviour
    {
        static HourlyRewardElement()
        {
            _showingAd = false;
        }

        [SerializeField] private Button _claimButton;
        [SerializeField] private Button _rewardedClaimButton;
        [SerializeField] private RewardedAdTrigger _rewardedTrigger;
        [SerializeField] private Text _remainingTimeText;
        [SerializeField] private TextMeshProUGUI _rewardCoinText;
        [SerializeField] private GameObject _container;
        [SerializeField] private Transform _coinIcon;
        /// <summary>
        /// Raised from SetState with true when the free claim is available and false while the
        /// countdown runs.
        /// </summary>
        public static event Action<bool> HourlyRewardStateChanged;
        private bool _waitingForAd;
        /// <summary>
        /// Update sets this true on every countdown frame and false once the countdown ends. It is
        /// static, so all instances share it.
        /// </summary>
        public static bool IsShowingAd() => _showingAd;
        private static bool _showingAd;

        private float _remainingSeconds;
        private bool _canClaim;

        /// <summary>
        /// The time from which the free claim is allowed. With no stored value it falls back to the
        /// current time, so a first run can claim at once.
        /// </summary>
        private DateTime ClaimDateTime
        {
            get => new DateTime(ObscuredPrefs.GetLong("hourlyReward_claimDateTime", DateTime.Now.Ticks));
            set => ObscuredPrefs.SetLong("hourlyReward_claimDateTime", value.Ticks);
        }

        private void Awake()
        {
            _container.SetActive(false);
            EnableHourlyReward();
            // Click listeners are attached only after game data has loaded.
            GameController.Instance.DoAfterDataLoaded(() =>
            {
                _rewardedClaimButton.onClick.AddListener(OnRewardedClicked);
                _claimButton.onClick.AddListener(OnClaimClicked);
            });
        }

        private void OnEnable()
        {
            _rewardCoinText.text = GameConfig.Instance.HourlyRewardAmount.ToString();
            // Recomputes the countdown from the stored time each time the element is shown, so
            // time that passed while it was hidden still counts.
            SetState();
        }

        private void OnDestroy()
        {
            _rewardedClaimButton.onClick.RemoveListener(OnRewardedClicked);
            _claimButton.onClick.RemoveListener(OnClaimClicked);
        }

        private void Update()
        {
            if (!_canClaim)
            {
                // Unscaled time keeps the countdown running even when the time scale is paused or
                // slowed.
                _remainingSeconds -= Time.unscaledDeltaTime;

                if (_remainingSeconds <= 0f)
                {
                    // Recomputing from the stored time makes the reward claimable, switches the
                    // buttons and corrects any drift in the frame-based count.
                    SetState();
                    _showingAd = false;
                    return;
                }

                // The cast truncates before the division. For 125.7 seconds this gives 2 minutes
                // and 125 % 60 = 5 seconds. For 45.3 seconds it takes the seconds-only text.
                var minutes = (int) _remainingSeconds / 60;

                if (minutes > 0)
                {
                    _remainingTimeText.text = $"倒计时: {minutes}分 {(int) _remainingSeconds % 60}秒";
                }
                else
                {
                    _remainingTimeText.text = $"倒计时: {(int) _remainingSeconds}秒";
                }

                _showingAd = true;
            }
        }

        private void OnRewardedClicked()
        {
            // Ignores repeated clicks while an ad request is still pending.
            if (_waitingForAd) return;
            _waitingForAd = true;

            _rewardedTrigger
                .RewardType("金币奖励")
                .OnSuccess(() =>
                {
                    _rewardedTrigger.Dispose();
                    _waitingForAd = false;
                    Claim(true);
                })
                .OnFail(() =>
                {
                    _rewardedTrigger.Dispose();
                    _waitingForAd = false;
                })
                .Trigger();
        }

        private void OnClaimClicked()
        {
            // The next free claim is set to now plus the configured duration before the coins are
            // granted and the buttons are updated.
            ClaimDateTime = DateTime.Now.AddSeconds(GameConfig.Instance.HourlyRewardDuration);
            ReportManager.ReportRewardAdButtonShow();
            Claim(false);
            SetState();
        }

        private void EnableHourlyReward() => _container.SetActive(GameConfig.Instance.HourlyRewardEnabled);

        private void Claim(bool isAd)
        {
            MovingCrystalAnimator.Instance.transform.position = _coinIcon.position;
            // Coins are added in the callback given to Move, not immediately.
            MovingCrystalAnimator.Instance.Move(
                () =>
                {
                    PlayerData.CoinAmount += GameConfig.Instance.HourlyRewardAmount;
                    ReportManager.ReportMoneyFlow(0, 1,
                        GameConfig.Instance.HourlyRewardAmount, PlayerData.CoinAmount, isAd ? "商店观看广告领取金币" : "商店免费领取金币");
                });
        }

        private void SetState()
        {
            _remainingSeconds = (float) (ClaimDateTime - DateTime.Now).TotalSeconds;
            _canClaim = _remainingSeconds <= 0f;
            HourlyRewardStateChanged?.Invoke(_canClaim);

            // While the countdown runs, the timer text and ad button are shown. Once the reward is
            // claimable, only the free claim button is shown.
            _remainingTimeText.gameObject.SetActive(!_canClaim);
            _rewardedClaimButton.gameObject.SetActive(!_canClaim);
            _claimButton.gameObject.SetActive(_canClaim);
        }
    }
}
