// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    /// <summary>
    /// Shows nothing: the show and closed events come on the frame loop, closing after AdSeconds or
    /// at once, and clicks never fire.
    /// </summary>
    public class AbsMediationFullScreenVideoAd
    {
        public static event Action MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction;
#pragma warning disable CS0067 // no user clicks an ad here
        public static event Action MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction;
#pragma warning restore CS0067
        public static event Action MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction;

        private readonly string _adId;
        private bool _shown;

        internal AbsMediationFullScreenVideoAd(string adId)
        {
            _adId = adId;
        }

        public void showFullScreenVideoAd()
        {
            if (_shown)
            {
                LightGameStandIn.Write($"full-screen ad {_adId} was already shown");
                StandInLoop.Post(() => MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction?.Invoke());
                return;
            }

            _shown = true;
            var closedEarly = LightGameStandIn.TakeCloseNextAdEarly();
            StandInLoop.Post(() =>
            {
                LightGameStandIn.Write($"full-screen ad shown ({_adId}){(closedEarly ? ", closed early" : "")}");
                MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction?.Invoke();
                StandInLoop.Post(() => MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction?.Invoke(),
                    closedEarly ? 0f : LightGameStandIn.AdSeconds);
            });
        }
    }
}
