// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public static class Log
    {
        public static void D(string message)
        {
            LightGameStandIn.Write(message);
        }
    }
}
