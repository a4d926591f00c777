/*
 * Handles rewarded video ads on top of AdsBase. It routes the mediation service's load events and
 * the ad's show, error, reward-verify, click and close events to the base handlers, and reports
 * each stage. Unlike the interstitial, the reward comes only from a verify event whose flag is
 * true, so a close without one leaves isRewarded false in the ShowAd callback. PreLoad fires a
 * static request event, loads with MelravanSdkUtils.RewardVideoId and the orientation value, and
 * then reports the request.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{
    public sealed class RewardVideoAdManager : AdsBase
    {
        /// <summary>
        /// Raised before each actual load, but not while a loaded ad is still available.
        /// </summary>
        public static event Action Mediation_RewardVideoAd_OnRequest;

        public RewardVideoAdManager()
        {
            moduleName = "RewardVideoAd";
        }

        public RewardVideoAdManager(string moduleName) : base(moduleName)
        {
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            AbsMediationAdService.Mediation_RewardVideoAd_OnError += OnLoadFail;
            AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached += OnLoadSuc;

            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction += OnShow;
            // Video errors go to OnShowFailed, which only logs and reports. The ShowAd callback is
            // reached through OnClose.
            AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction += OnShowFailed;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction += OnVideoRewardVerify;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction += OnClick;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction += OnClose;
        }

        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
            AbsMediationAdService.Mediation_RewardVideoAd_OnError -= OnLoadFail;
            AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached -= OnLoadSuc;

            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction -= OnShow;
            AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction -= OnShowFailed;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction -= OnVideoRewardVerify;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction -= OnClick;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction -= OnClose;
        }

        /// <summary>
        /// rewardAmount and rewardName are ignored. A false rewardVerify leaves isRewarded at the
        /// false that ShowAd set.
        /// </summary>
        void OnVideoRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
        {
            if (rewardVerify)
            {
                OnRewardVerify();
            }
        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // Returns early while a loaded ad waits unused; isAvailable becomes true only in
            // OnLoadSuc.
            if (IsAvailable())
            {
                return;
            }

            if (Mediation_RewardVideoAd_OnRequest != null)
            {
                Mediation_RewardVideoAd_OnRequest();
            }

            var lgRewardVideoAdDTO = new LGMediationRewardVideoAdDTO();
            lgRewardVideoAdDTO.android_AdId = MelravanSdkUtils.RewardVideoId;
            lgRewardVideoAdDTO.isExpressAd = true;
            lgRewardVideoAdDTO.userID = "user123";

            // Same mapping as the interstitial: landscape gives 1 and anything else gives 2.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                lgRewardVideoAdDTO.videoPlayOrientation = 1;
            }
            else
            {
                lgRewardVideoAdDTO.videoPlayOrientation = 2;
            }

            LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadRewardVideoAd(lgRewardVideoAdDTO);

            // The report goes out each time a load is issued, including the retries queued by
            // OnLoadFail.
            ReportManager.ReportGameRequest();
        }

        protected override bool ShowMediationAd()
        {
            // Returning false makes ShowAd close at once with (false, false).
            if (absMediation != null)
            {
                (absMediation as AbsMediationRewardVideoAd).showRewardVideoAd();
                return true;
            }

            return false;
        }

        protected override void OnLoadSuc(object absMediation)
        {
            base.OnLoadSuc(absMediation);
            ReportManager.ReportRewardAdLoadSuccess("激励视频");
        }

        protected override void OnLoadFail(int code, string msg)
        {
            base.OnLoadFail(code, msg);
            ReportManager.ReportRewardAdLoadFailed("激励视频", code);
        }

        protected override void OnShow()
        {
            base.OnShow();
            ReportManager.ReportRewardAdShow("激励视频");
        }

        protected override void OnShowFailed()
        {
            base.OnShowFailed();
            ReportManager.ReportRewardAdShowStatue("激励广告", "失败");
        }

        protected override void OnSkip()
        {
            base.OnSkip();
            ReportManager.ReportRewardAdShowStatue("激励广告", "跳过");
        }

        protected override void OnClose()
        {
            base.OnClose();
            // isShown survives the base OnClose, so the report can tell a played ad from one that
            // closed unseen.
            ReportManager.ReportRewardAdShowStatue("激励广告", isShown ? "成功" : "失败");
        }
    }
}
