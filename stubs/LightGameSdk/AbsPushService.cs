// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;

namespace ByteDance.Union
{
    /// <summary>
    /// Events never fire; methods do nothing beyond one log line.
    /// </summary>
    public class AbsPushService
    {
#pragma warning disable CS0067 // no device receives pushes here
        public static event Action<NotifyClickCallbackEntity> Android_Notification_Click_Callback;
        public static event Action<PushArriveCallbackEntity> Android_Push_Message_Arrive_Callback;
#pragma warning restore CS0067

        public void Android_EnableRedBadgeWithDefaultStrategy(bool enable)
        {
        }

        public void InitAndroidCallbackFinish()
        {
        }

        public void Android_StartLaunchActivity()
        {
            LightGameStandIn.Write("push: start launch activity (no device here)");
        }
    }
}
