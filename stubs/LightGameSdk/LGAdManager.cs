// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using StandInSupport;

namespace ByteDance.Union
{
    public class LGAdManager
    {
        public void loadStrategySplashAd(AdSlot slot, ILGStrategySplashAdListener listener)
        {
            var codeId = slot?.CodeId;
            var failed = LightGameStandIn.LoadFails("splash", codeId, out var code, out var message);
            StandInLoop.Post(() =>
            {
                if (failed)
                {
                    listener.OnError(code, message);
                    return;
                }

                listener.OnSplashAdLoad(new LGSplashAd(codeId));
            }, 0f, LightGameStandIn.LoadFrames);
        }

        public void ShowSplashAd(LGSplashAd ad, ILGSplashAdInteractionListener listener)
        {
            if (ad == null || ad.Shown)
            {
                StandInLoop.Post(listener.OnAdClose);
                return;
            }

            ad.Shown = true;
            LightGameStandIn.Write($"splash ad shown ({ad.CodeId})");
            // The stub shows for a fixed half second and never reports a click or skip, which the
            // SDK reports on user action.
            StandInLoop.Post(() =>
            {
                listener.OnAdShow(0);
                StandInLoop.Post(() =>
                {
                    listener.OnAdTimeOver();
                    listener.OnAdClose();
                }, LightGameStandIn.AdSeconds);
            });
        }
    }
}
