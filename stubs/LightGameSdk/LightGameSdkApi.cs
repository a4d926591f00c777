// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using StandInSupport;

namespace ByteDance.Union
{
    public sealed class LightGameSdkApi
    {
        private readonly AbsPushService _push = new AbsPushService();
        private readonly LGAdManager _adManager = new LGAdManager();
        private readonly AbsMediationAdService _mediation = new AbsMediationAdService();
        private readonly LGAbsAccountService _account = new LGAbsAccountService();
        private readonly AbsFeedbackService _feedback = new AbsFeedbackService();
        private readonly AbsRedemptonService _redemption = new AbsRedemptonService();
        private Action<bool, bool> _realNameOk;
        private Action<int, string> _realNameFail;

        internal LightGameSdkApi()
        {
        }

        /// <summary>
        /// The callback is dropped here, so anti-addiction never fires; the SDK calls it when
        /// limits trigger.
        /// </summary>
        public void SetAntiAddictionGlobalCallback(ILGAntiAddictionGlobalCallback callback)
        {
        }

        public void SetGlobalRealNameAuthCallback(Action<bool, bool> onSuccess, Action<int, string> onFail)
        {
            _realNameOk = onSuccess;
            _realNameFail = onFail;
        }

        public void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback)
        {
            // Agrees on the next frame with no dialog, while the SDK waits for the user to accept.
            StandInLoop.Post(() =>
            {
                var permissions = callback.onUserAgree() ?? new string[0];
                LightGameStandIn.Write($"privacy policy agreed; permissions asked: {string.Join(", ", permissions)}");
            });
        }

        public void AddSdkInitCallback(ILGSdkInitCallback callback)
        {
            LightGameStandIn.AddInitCallback(callback);
        }

        public AbsPushService GetPushService()
        {
            return _push;
        }

        public LGAdManager GetADManager()
        {
            return _adManager;
        }

        public AbsMediationAdService GetMediationAdService()
        {
            return _mediation;
        }

        public LGAbsAccountService GetAccountService()
        {
            return _account;
        }

        public void NormalLogin()
        {
            StandInLoop.Post(() => LGAbsAccountService.Answer(LGApiLoginType.Visitor));
        }

        public void SwitchAccount()
        {
            StandInLoop.Post(() => LGAbsAccountService.Answer(LGApiLoginType.SwitchAccount));
        }

        public void VisitorBindAccount()
        {
            StandInLoop.Post(() => LGAbsAccountService.Answer(LGApiLoginType.BindAccount));
        }

        /// <summary>
        /// Always true here, even after binding; the SDK reports the account's real state.
        /// </summary>
        public bool IsVisitor()
        {
            return true;
        }

        /// <summary>
        /// Once initialized, always reports a verified adult; the SDK's answer depends on the user.
        /// </summary>
        public void RealNameVerified(ILGRealNameVerifiedCallback callback)
        {
            StandInLoop.Post(() =>
            {
                if (!LightGameStandIn.IsInitialized)
                {
                    var error = LightGameStandIn.NotInitialized();
                    callback.OnFail(error);
                    _realNameFail?.Invoke(error.Errno, error.ErrMsg);
                    return;
                }

                LightGameStandIn.Write("real-name verified: adult");
                callback.OnSuc(true);
                _realNameOk?.Invoke(true, true);
            });
        }

        public void GetDeviceRealNameVerifiedInfo(ILGDeviceRealNameVerifiedInfoCallback callback)
        {
            StandInLoop.Post(() =>
            {
                if (!LightGameStandIn.IsInitialized)
                {
                    callback.OnFail(LightGameStandIn.NotInitialized());
                    return;
                }

                callback.OnSuc(true, true);
            });
        }

        public AbsFeedbackService GetFeedbackService()
        {
            return _feedback;
        }

        public AbsRedemptonService GetRedemptonService()
        {
            return _redemption;
        }
    }
}
