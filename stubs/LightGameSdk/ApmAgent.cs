// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public static class ApmAgent
    {
        public static void Init()
        {
            LightGameStandIn.Write("APM agent started");
        }
    }
}
