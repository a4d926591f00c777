// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class LGMediationRewardVideoAdDTO
    {
        public string android_AdId;
        public bool isExpressAd;
        public string userID;
        public int videoPlayOrientation;
    }
}
