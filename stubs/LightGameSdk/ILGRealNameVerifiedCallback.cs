// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public interface ILGRealNameVerifiedCallback
    {
        void OnSuc(bool isAdult);

        void OnFail(LGSDKBaseResult result);
    }
}
