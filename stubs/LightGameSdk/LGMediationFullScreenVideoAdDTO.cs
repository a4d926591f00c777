// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class LGMediationFullScreenVideoAdDTO
    {
        public string android_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;
    }
}
