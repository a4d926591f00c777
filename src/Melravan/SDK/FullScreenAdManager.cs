/*
 * Handles interstitial full-screen video ads on top of AdsBase. It routes the mediation service's
 * load events and the ad's show, click and close events to the base handlers, and sends a report
 * for each stage. PreLoad fires a static request event and then loads with
 * MelravanSdkUtils.InterstitialId and a value derived from the screen orientation. There is no
 * separate reward signal: closing after the ad was shown counts as rewarded, and ShowAd callers
 * see this as the first callback argument.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{
    public sealed class FullScreenAdManager : AdsBase
    {
        /// <summary>
        /// Static event raised just before each load request actually goes out.
        /// </summary>
        public static event Action Mediation_FullScreenVideoAd_OnRequest;

        public FullScreenAdManager()
        {
            // The parameterless base constructor keeps the default name, so it is replaced here
            // for log prefixes.
            moduleName = "FullScreenAd";
        }

        public FullScreenAdManager(string moduleName) : base(moduleName)
        {

        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            // These SDK events are static, so the handlers are shared process-wide, and
            // UnRegisterEvents removes the same set.
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnError += OnLoadFail;
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached += OnLoadSuc;

            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction += OnShow;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction += OnClick;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction += OnClose;
        }

        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnError -= OnLoadFail;
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached -= OnLoadSuc;

            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction -= OnShow;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction -= OnClick;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction -= OnClose;
        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // Skips loading while a loaded ad is still waiting to be shown; ShowAd clears the flag
            // so the PreLoad after close goes ahead.
            if (IsAvailable())
            {
                return;
            }

            if (Mediation_FullScreenVideoAd_OnRequest != null)
            {
                Mediation_FullScreenVideoAd_OnRequest();
            }
            var lgFullScreenVideoAdDTO = new LGMediationFullScreenVideoAdDTO();
            lgFullScreenVideoAdDTO.android_AdId = MelravanSdkUtils.InterstitialId;
            // Landscape left or right gives videoPlayOrientation 1; every other orientation,
            // including auto-rotation, gives 2.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                lgFullScreenVideoAdDTO.videoPlayOrientation = 1;
            }
            else
            {
                lgFullScreenVideoAdDTO.videoPlayOrientation = 2;
            }

            lgFullScreenVideoAdDTO.isExpressAd = true;
            LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadFullScreenVideoAd(lgFullScreenVideoAdDTO);
        }

        protected override void OnPreClose()
        {
            // Runs from the base OnClose before the callback. A shown-and-closed interstitial
            // reports isRewarded true; one that never showed reports false.
            if (isShown) OnRewardVerify();
        }

        protected override bool ShowMediationAd()
        {
            // Returns false when no ad object is held, so ShowAd closes at once.
            if (absMediation != null)
            {
                (absMediation as AbsMediationFullScreenVideoAd).showFullScreenVideoAd();
                return true;
            }

            return false;
        }

        protected override void OnShow()
        {
            base.OnShow();
            ReportManager.ReportFullScreenAdShow("插屏广告");
        }

        protected override void OnLoadSuc(object absMediation)
        {
            base.OnLoadSuc(absMediation);
            ReportManager.ReportFullScreenAdLoadSuccess("插屏广告");
        }

        protected override void OnLoadFail(int code, string msg)
        {
            base.OnLoadFail(code, msg);
            ReportManager.ReportFullScreenAdLoadFailed("插屏广告", code);
        }

        protected override void OnShowFailed()
        {
            base.OnShowFailed();
            ReportManager.ReportFullScreenAdShowStatue("插屏广告", "失败");
        }
        protected override void OnSkip()
        {
            base.OnSkip();
            ReportManager.ReportFullScreenAdShowStatue("插屏广告", "跳过");
        }
        protected override void OnClose()
        {
            base.OnClose();
            // isShown is still set at this point because the base OnClose resets only isRewarded
            // and isJumpLink. The report can therefore tell a shown ad from one closed without
            // showing.
            ReportManager.ReportFullScreenAdShowStatue("插屏广告", isShown ? "成功" : "失败");
        }
    }
}
