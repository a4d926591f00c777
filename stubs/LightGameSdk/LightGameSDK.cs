// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public static class LightGameSDK
    {
        public static void Init(LightGameConfig config)
        {
            LightGameStandIn.Init(config);
        }
    }
}
