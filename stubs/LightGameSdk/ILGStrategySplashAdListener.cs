// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public interface ILGStrategySplashAdListener : ILGSplashAdListener
    {
        void OnTriggerSplashStrategy(int code, string message);
    }
}
