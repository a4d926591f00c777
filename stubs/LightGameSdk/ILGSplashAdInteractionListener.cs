// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public interface ILGSplashAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);

        void OnAdSkip();

        void OnAdTimeOver();

        void OnAdClose();
    }
}
