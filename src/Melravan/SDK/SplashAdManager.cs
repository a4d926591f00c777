/*
 * Handles splash ads on top of AdsBase through the SDK's listener interfaces rather than static
 * events. The manager passes itself to loadStrategySplashAd and ShowSplashAd, and the interface
 * methods forward load, show, click, skip, timeout and close to the base handlers. As a result,
 * RegisterEvents adds nothing of its own. OnPreClose marks every close as rewarded.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{
    public sealed class SplashAdManager : AdsBase, ILGSplashAdInteractionListener, ILGStrategySplashAdListener, ILGSplashAdListener
    {
        public static event Action Mediation_SplashAd_OnRequest;

        public SplashAdManager()
        {
            moduleName = "SplashAd";
        }

        public SplashAdManager(string moduleName) : base(moduleName)
        {
        }

        public override void OnInit()
        {
            base.OnInit();
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
        }

        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
        }

        public void OnError(int code, string message)
        {
            OnLoadFail(code, message);
        }

        public void OnSplashAdLoad(LGSplashAd ad)
        {
            OnLoadSuc(ad);
        }

        /// <summary>
        /// Strategy notices are accepted but not acted on.
        /// </summary>
        public void OnTriggerSplashStrategy(int code, string message)
        {
        }

        public void OnAdClicked(int type)
        {
            OnClick();
        }

        public void OnAdShow(int type)
        {
            OnShow();
        }

        public void OnAdSkip()
        {
            OnSkip();
        }
        public void OnAdTimeOver()
        {
            OnTimeOver();
        }

        public void OnAdClose()
        {
            OnClose();
        }

        protected override void PreLoad()
        {
            base.PreLoad();

            if (IsAvailable())
            {
                return;
            }
            if (Mediation_SplashAd_OnRequest != null)
            {
                Mediation_SplashAd_OnRequest();
            }

            LGAdManager adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            // When GetADManager returns null, no request is made and no failure is raised, so no
            // retry is queued either.
            if (adManager != null)
            {
                string codeId = MelravanSdkUtils.SplashAdId;

                // The slot uses MelravanSdkUtils.SplashAdId, enables deep links and asks for a
                // 1080x1920 image size.
                var slot = new AdSlot.Builder()
                    .SetCodeId(codeId)
                    .SetSupportDeepLink(true)
                    .SetImageAcceptedSize(1080, 1920)
                    .Build();

                adManager.loadStrategySplashAd(slot, this);
            }
        }

        protected override void OnPreClose()
        {
            OnRewardVerify();
        }

        protected override bool ShowMediationAd()
        {
            if (absMediation != null)
            {
                LGSplashAd splashAd = absMediation as LGSplashAd;
                // Shows the ad with this instance as the interaction listener, so the click, show,
                // skip and close callbacks come back to the methods above.
                LightGameSdkHelper.LightGameSDK.GetADManager().ShowSplashAd(splashAd, this);
                return true;
            }

            return false;
        }
    }
}
