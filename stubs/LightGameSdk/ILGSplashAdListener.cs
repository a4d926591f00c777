// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public interface ILGSplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(LGSplashAd ad);
    }
}
