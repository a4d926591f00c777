// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    /// <summary>
    /// No ad network is contacted: each load answers after LightGameStandIn.LoadFrames frames with
    /// a cached ad, or with an error when LoadFails says so.
    /// </summary>
    public class AbsMediationAdService
    {
        public static event Action<int, string> Mediation_RewardVideoAd_OnError;
        public static event Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdCached;
        public static event Action<int, string> Mediation_FullScreenVideoAd_OnError;
        public static event Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached;

        public void LoadRewardVideoAd(LGMediationRewardVideoAdDTO request)
        {
            var adId = request?.android_AdId;
            var failed = LightGameStandIn.LoadFails("rewarded", adId, out var code, out var message);
            StandInLoop.Post(() =>
            {
                if (failed)
                {
                    Mediation_RewardVideoAd_OnError?.Invoke(code, message);
                    return;
                }

                LightGameStandIn.Write($"rewarded ad cached ({adId})");
                Mediation_RewardVideoAd_OnRewardVideoAdCached?.Invoke(new AbsMediationRewardVideoAd(adId));
            }, 0f, LightGameStandIn.LoadFrames);
        }

        public void LoadFullScreenVideoAd(LGMediationFullScreenVideoAdDTO request)
        {
            var adId = request?.android_AdId;
            var failed = LightGameStandIn.LoadFails("full-screen", adId, out var code, out var message);
            StandInLoop.Post(() =>
            {
                if (failed)
                {
                    Mediation_FullScreenVideoAd_OnError?.Invoke(code, message);
                    return;
                }

                LightGameStandIn.Write($"full-screen ad cached ({adId})");
                Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached?.Invoke(new AbsMediationFullScreenVideoAd(adId));
            }, 0f, LightGameStandIn.LoadFrames);
        }
    }
}
