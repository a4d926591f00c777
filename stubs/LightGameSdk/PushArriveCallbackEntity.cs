// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class PushArriveCallbackEntity
    {
        public string from;
        public string title;
        public string text;
        public string imgUrl;
        public string openUrl;
        public string msgId;
    }
}
