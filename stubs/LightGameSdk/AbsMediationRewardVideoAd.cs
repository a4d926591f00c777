// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    /// <summary>
    /// Plays no ad: show, reward-verify and closed events follow on the frame loop, with no verify
    /// when closed early; a second show raises a video error, then closes.
    /// </summary>
    public class AbsMediationRewardVideoAd
    {
        public static event Action MediationRewardAd_OnRewardedAdShow_Interaction;
        public static event Action MediationRewardAd_OnVideoError_Interaction;
        public static event Action<bool, float, string> MediationRewardAd_OnRewardVerify_Interaction;
#pragma warning disable CS0067 // no user clicks an ad here
        public static event Action MediationRewardAd_OnRewardClick_Interaction;
#pragma warning restore CS0067
        public static event Action MediationRewardAd_OnRewardedAdClosed_Interaction;

        private readonly string _adId;
        private bool _shown;

        internal AbsMediationRewardVideoAd(string adId)
        {
            _adId = adId;
        }

        public void showRewardVideoAd()
        {
            if (_shown)
            {
                LightGameStandIn.Write($"rewarded ad {_adId} was already shown");
                StandInLoop.Post(() =>
                {
                    MediationRewardAd_OnVideoError_Interaction?.Invoke();
                    MediationRewardAd_OnRewardedAdClosed_Interaction?.Invoke();
                });
                return;
            }

            _shown = true;
            var closedEarly = LightGameStandIn.TakeCloseNextAdEarly();
            StandInLoop.Post(() =>
            {
                LightGameStandIn.Write($"rewarded ad shown ({_adId}){(closedEarly ? ", closed early" : "")}");
                MediationRewardAd_OnRewardedAdShow_Interaction?.Invoke();
                StandInLoop.Post(() =>
                {
                    if (!closedEarly)
                    {
                        MediationRewardAd_OnRewardVerify_Interaction?.Invoke(true, LightGameStandIn.RewardAmount,
                            LightGameStandIn.RewardName);
                    }

                    StandInLoop.Post(() => MediationRewardAd_OnRewardedAdClosed_Interaction?.Invoke());
                }, closedEarly ? 0f : LightGameStandIn.AdSeconds);
            });
        }
    }
}
