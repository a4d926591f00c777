// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;

namespace ByteDance.Union
{
    public class LGAbsAccountService
    {
        public static event Action<LGUser, LGApiLoginType> Login_Success_Callback;
        public static event Action<LGSDKBaseResult, LGApiLoginType> Login_Fail_Callback;

        public void InitListener()
        {
        }

        /// <summary>
        /// Fails only before Init, else gives the stored visitor; real logins can fail otherwise.
        /// </summary>
        internal static void Answer(LGApiLoginType type)
        {
            if (!LightGameStandIn.IsInitialized)
            {
                Login_Fail_Callback?.Invoke(LightGameStandIn.NotInitialized(), type);
                return;
            }

            var user = LightGameStandIn.Visitor();
            LightGameStandIn.Write($"login ({type}): visitor {user.OpenID} {user.NickName}");
            Login_Success_Callback?.Invoke(user, type);
        }
    }
}
