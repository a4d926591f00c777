// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    public class AbsFeedbackService
    {
        public static Action Feedback_Open_Success;
        public static Action<int, string> Feedback_Open_OnError;
        public static Action<bool> Feedback_Close;

        public void OpenUserFeedback()
        {
            LightGameStandIn.Write("feedback: opened and closed, nothing sent (no feedback page here)");
            StandInLoop.Post(() =>
            {
                Feedback_Open_Success?.Invoke();
                StandInLoop.Post(() => Feedback_Close?.Invoke(false));
            });
        }
    }
}
