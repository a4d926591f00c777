/*
 * Popup for a league-ending reward that shows the coin amount and grants it on confirm. OpenPopup
 * opens the view with the close button hidden and plays either the caller's opening animation or a
 * scale-up tween. When the animation ends, it shows the close button and raises the opened
 * notification. InitializePopup requires a LeagueReward, sets the amount label and prepares a
 * closure that ConfirmAndClose runs first. That closure adds the coins, reports the money flow and
 * claims the reward. Title and message come from an override when present, otherwise from the
 * reward's source type.
 */
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanRewards.Controllers;
using Dranolio.Plugins.PanRewards.Models;
using Dranolio.Plugins.PanRewards.Views.Popups;
using LeaderboardSystem.Variations.HR.Models;
using Fentator.FloatingPoint;
using RalriNex.Extensions;
using Game.Scripts.Models;
using DG.Tweening;
using UnityEngine;
using TMPro;
using System;

namespace Assets.Game.Scripts.UI.Popups
{
    public class LeaderboardRewardPopup : PanRewardPopupBase
    {
        #region VARIABLES

        [SerializeField] private TextMeshProUGUI amountText;

        private Action _beforeClose;
        private LeagueRewardPopupParams _params;

        private static readonly string _globalLeagueCompleted = "LeagueTexts/GlobalLeagueCompleted";
        private static readonly string _regionalLeagueCompleted = "LeagueTexts/RegionalLeagueCompleted";
        private static readonly string _leagueCompletedTextKey = "LeagueTexts/LeagueEndText";
        private static readonly string _leagueRankTextKey = "LeagueTexts/LeagueRankText";
        private static readonly string _notificationTitleTextKey = "InGameTextsFetch/GetRewardText";
        private static readonly string _notificationMessageTextKey = "PushNotifications/PushNotificationRewardMessage";

        #endregion

        #region METHODS

        public override bool OpenPopup(PopupParams popupParams)
        {
            Open(popupParams);
            SetCloseButtonVisibility(false);
            if (popupParams.CustomOpeningAnimation != null)
            {
                popupParams.CustomOpeningAnimation(gameObject, () =>
                {
                    OnOpened();
                    SetCloseButtonVisibility(true);
                });
            }
            else
            {
                // The default animation grows from 30% to 95% scale over 0.3 seconds with an
                // overshooting ease; the tween's own timeScale is set to 1.
                transform.localScale = Vector3.one * 0.3f;
                transform.DOScale(Vector3.one * 0.95f, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    OnOpened();
                    SetCloseButtonVisibility(true);
                }).timeScale = 1;
            }

            // Runs right after the animation starts, not when it ends; the cast throws if the
            // params are not PanRewardPopupParams.
            InitializePopup((PanRewardPopupParams)popupParams);
            return true;
        }

        public override void ConfirmAndClose()
        {
            // The reward is granted before the base confirm-and-close runs.
            _beforeClose?.Invoke();
            base.ConfirmAndClose();
        }

        protected override void InitializePopup(PanRewardPopupParams parameters)
        {
            // Null when the params are a different PanRewardPopupParams subtype; kept for
            // OnLocalize.
            _params = parameters as LeagueRewardPopupParams;
            base.InitializePopup(parameters);

            LeagueReward reward = parameters.Reward.CustomReward as LeagueReward;

            if (reward == null)
            {
                throw new ArgumentException("Reward is not a league reward");
            }

            // Coins are rounded to a whole number before formatting, e.g. 12.6 shows as 13.
            amountText.text = ((ScientificFloat)Mathf.RoundToInt(reward.Coin)).Beautify(2);

            // Rebuilt on each InitializePopup, so re-initialising replaces the pending grant
            // rather than adding a second one. When invoked, it re-reads the reward, adds the
            // rounded coins, reports them as a soft-currency source with the new balance, then
            // claims the reward by id.
            _beforeClose = () =>
            {
                LeagueReward leagueReward = parameters.Reward.CustomReward as LeagueReward;

                if (leagueReward == null)
                {
                    throw new ArgumentException("Reward is not a league reward");
                }

                PlayerData.CoinAmount += Mathf.RoundToInt(leagueReward.Coin);
                global::ReportManager.ReportMoneyFlow((int)global::MoneyFlowType.SOURCE, (int)global::MoneyFlowCurrencyType.SOFT, Mathf.RoundToInt(leagueReward.Coin),
                    PlayerData.CoinAmount, "排行榜金币奖励");

                PanRewardsController.ClaimReward(parameters.Reward.GetId());
            };
        }

        protected override string GetRewardFormatted(float reward)
        {
            // The float is truncated toward zero before formatting, e.g. 1999.9 becomes 1999.
            return KiloFormatter.KiloFormat((int) reward);
        }

        protected override string GetMessageText(PanRewardPopupParams parameters)
        {
            GameRewardPopupParams gameRewardPopupParams = parameters as GameRewardPopupParams;

            if (gameRewardPopupParams != null && gameRewardPopupParams.ContentOverride != null)
            {
                return gameRewardPopupParams.ContentOverride.Message;
            }

            // Only LeagueEnding gets a rank message; other source types fall back to the generic
            // text.
            switch (parameters.Reward.SourceType)
            {
                case (int)GameRewardType.LeagueEnding:
                    LeagueReward leagueReward =
                        parameters.Reward.CustomReward as LeagueReward;
                    return string.Format("You've completed at {0}. Place!", leagueReward.Rank);
            }

            return "You earned...";
        }

        protected override string GetTitleText(PanRewardPopupParams parameters)
        {
            GameRewardPopupParams gameRewardPopupParams = parameters as GameRewardPopupParams;

            if (gameRewardPopupParams != null && gameRewardPopupParams.ContentOverride != null)
            {
                return gameRewardPopupParams.ContentOverride.Title;
            }

            switch (parameters.Reward.SourceType)
            {
                case (int)GameRewardType.LeagueEnding:
                    return "League Completed!";
            }

            return "You earned...";
        }

        protected override void Close()
        {
            base.Close();
        }

        private void OnLocalize()
        {
            // Clears the reward views and rebuilds the popup from the stored params.
            DisposeRewardViews();
            InitializePopup(_params);
        }

        #endregion
    }
}
