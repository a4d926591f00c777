// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public static class LightGameSdkHelper
    {
        private static readonly LightGameSdkApi _api = new LightGameSdkApi();

        public static LightGameSdkApi LightGameSDK => _api;
    }
}
