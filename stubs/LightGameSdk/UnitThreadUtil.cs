// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    public static class UnitThreadUtil
    {
        public static void QueueOnMainThread(Action action, float delaySeconds)
        {
            StandInLoop.Post(action, delaySeconds);
        }
    }
}
