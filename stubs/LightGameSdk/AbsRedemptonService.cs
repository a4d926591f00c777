// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    public class AbsRedemptonService
    {
        private const int UnknownCode = 404;

        public static Action<string> Redemption_Inquire_OnSuc;
        public static Action<int, string> Redemption_Inquire_OnError;
        public static Action<string> Redemption_Confirm_OnSuc;
        public static Action<int, string> Redemption_Confirm_OnError;

        /// <summary>
        /// Here both inquiry and confirm always fail with 404, while the SDK accepts valid codes.
        /// </summary>
        public void InquireRedeemCode(string code)
        {
            StandInLoop.Post(() => Redemption_Inquire_OnError?.Invoke(UnknownCode, $"redeem code '{code}' not found"));
        }

        public void ConfirmRedeemCode(string code)
        {
            StandInLoop.Post(() => Redemption_Confirm_OnError?.Invoke(UnknownCode, $"redeem code '{code}' not found"));
        }
    }
}
