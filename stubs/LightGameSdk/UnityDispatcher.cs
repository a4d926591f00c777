// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    public static class UnityDispatcher
    {
        public static void PostTask(Action action)
        {
            StandInLoop.Post(action);
        }
    }
}
