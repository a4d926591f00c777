/*
 * Wraps the LightGameSDK account service for login, account switching, visitor binding, user
 * feedback and redeem-code lookups, and keeps an AntiInfo state with a play-time deadline. OnInit
 * initializes the service listener, subscribes to the static login success and failure events and
 * marks the manager available; OnDestroy unsubscribes. Each login-style call clears the pending
 * AntiInfo, stores a single callback and starts the SDK flow. On success, the handler copies the
 * pending AntiInfo into the live one, stores the user and drops the callback. Redeem calls
 * overwrite the SDK's static delegate slots every time, and feedback does so when given a
 * callback, so the latest call's handlers replace earlier ones.
 */
using System;
using UnityEngine;

namespace Melravan.SDK
{
    /// <summary>
    /// This is a value type, so an assignment such as antiInfo = antiInfoTmp takes a snapshot, and
    /// a later SetAntiInfo on one copy leaves the other unchanged.
    /// </summary>
    public struct AntiInfo
    {
        public int StateCode { get; private set; }

        /// <summary>
        /// Holds an absolute deadline in Time.time seconds, not a duration; CanPlayTime turns it
        /// back into the seconds that remain.
        /// </summary>
        private int canPlayTime;

        public int CanPlayTime
        {
            get
            {
                // Example: with a deadline of 700 and Time.time 650.4, the cast truncates to 650
                // and 50 seconds remain. Once Time.time passes 700 the difference goes negative
                // and is clamped to 0.
                var remaining =canPlayTime- (int) Time.time;
                if (remaining >= 0)
                {
                    return remaining;
                }

                return 0;
            }
        }

        public void SetAntiInfo(int stateCode, int canPlayTime)
        {
            // Folds any code into 0..9, so -13 becomes 3 and 20 becomes 0, which CanPlay treats as
            // unrestricted. int.MinValue makes Math.Abs throw OverflowException.
            StateCode = Math.Abs(stateCode) % 10;
            // The canPlayTime argument is in minutes: at Time.time 100 with 5 minutes, the
            // deadline becomes 100 + 300 = 400.
            this.canPlayTime = (int) Time.time + canPlayTime * 60;
        }

        public bool CanPlay
        {
            // State code 0 allows play regardless of time; any other code allows play only while
            // seconds remain.
            get { return StateCode == 0 || CanPlayTime > 0; }
        }

        public void Clear()
        {
            // Returns the struct to state 0, so CanPlay is true again and CanPlayTime reports 0.
            StateCode = 0;
            canPlayTime = 0;
        }
    }

    public sealed class AccountManager : IMelravanSDKListener
    {
        private Action<bool, object> callback;
        private bool isAvailable;
        private ByteDance.Union.LGUser lgUser;
        /// <summary>
        /// antiInfoTmp is the pending value for a login attempt. antiInfo is what GetAntiInfo
        /// returns, and it is updated on login success or by SetAntiInfo.
        /// </summary>
        private AntiInfo antiInfoTmp;
        private AntiInfo antiInfo;

        private string moduleName = "Account";

        public AccountManager()
        {
        }

        public AccountManager(string moduleName)
        {
            this.moduleName = moduleName;
        }

        private void Log(string format, params object[] args)
        {
            // Nothing is logged unless MelravanSdkUtils.ShowLog is set. The module name is
            // prefixed and the text is wrapped in a rich-text color tag before the args are
            // formatted in.
            if (!MelravanSdkUtils.ShowLog) return;
            string msg = string.Format("{0} : {1}", moduleName, format);
            Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#3366FF", msg), args);
        }

        public void OnInit()
        {
            Log("OnInit");
            // The service listener is initialized before the events are subscribed and before
            // IsAvailable starts returning true.
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetAccountService().InitListener();
            RegisterEvents();
            isAvailable = true;
        }

        public void OnDestroy()
        {
            Log("OnDestroy");
            UnRegisterEvents();
        }

        private void RegisterEvents()
        {
            // These events are static, so the subscriptions stay attached after this instance is
            // dropped until UnRegisterEvents removes them.
            ByteDance.Union.LGAbsAccountService.Login_Success_Callback += LoginSuccessCallback;
            ByteDance.Union.LGAbsAccountService.Login_Fail_Callback += LoginFailCallback;
        }

        private void UnRegisterEvents()
        {
            ByteDance.Union.LGAbsAccountService.Login_Success_Callback -= LoginSuccessCallback;
            ByteDance.Union.LGAbsAccountService.Login_Fail_Callback -= LoginFailCallback;
        }
        
        private void LoginSuccessCallback(ByteDance.Union.LGUser user, ByteDance.Union.LGApiLoginType apiLoginType)
        {
            // The handler body is queued through UnitThreadUtil.QueueOnMainThread with 0.35f as
            // its second argument, rather than running on the thread that raised the event.
            ByteDance.Union.UnitThreadUtil.QueueOnMainThread(() =>
            {
                // Promotes the pending AntiInfo, which SetAntiInfo may have filled during the
                // login flow, to the live copy.
                antiInfo = antiInfoTmp;

                Log("OnLoginSuc {0}", apiLoginType.ToString());
                MelravanSdkUtils.OpenId = user.OpenID;

                lgUser = user;
                // The callback receives the LGUser as its object. OnClose then clears the
                // callback, so a later success event with no new OnLogin reaches no caller.
                if (callback != null) callback(true, user);

                OnClose();
            }, 0.35f);
        }

        private void LoginFailCallback(ByteDance.Union.LGSDKBaseResult baseResult,
            ByteDance.Union.LGApiLoginType apiLoginType)
        {
            Log("OnLoginFail {0}", apiLoginType.ToString());
            // Failure runs immediately, passes the LGSDKBaseResult as the object and keeps the
            // callback set.
            if (callback != null) callback(false, baseResult);
        }

        void OnClose()
        {
            callback = null;
        }

        public void OnLogin(Action<bool, object> callback)
        {
            // Clears the pending state so values from an earlier attempt don't carry over. Only
            // one callback is held, so a second call before completion replaces the first.
            antiInfoTmp.Clear();
            this.callback = callback;
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.NormalLogin();
        }

        public void OnSwitchAccount(Action<bool, object> callback)
        {
            // Same pattern as OnLogin, but starts the SDK's account switch.
            antiInfoTmp.Clear();
            this.callback = callback;
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.SwitchAccount();
        }

        public void OnBindAccount(Action<bool, object> callback)
        {
            // Same pattern as OnLogin; success arrives through the same login success event.
            antiInfoTmp.Clear();
            this.callback = callback;
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.VisitorBindAccount();
        }

        public bool IsVisitor()
        {
            return ByteDance.Union.LightGameSdkHelper.LightGameSDK.IsVisitor();
        }

        public ByteDance.Union.LGUser GetUser()
        {
            return lgUser;
        }

        public bool IsAvailable()
        {
            return isAvailable;
        }

        public AntiInfo SetAntiInfo(int stateCode, int canPlayTime)
        {
            // Writes both copies so the new state shows up at once through GetAntiInfo. The
            // returned struct is a copy.
            antiInfoTmp.SetAntiInfo(stateCode, canPlayTime);
            antiInfo = antiInfoTmp;
            return antiInfo;
        }

        public AntiInfo GetAntiInfo()
        {
            return antiInfo;
        }

        public void OpenUserFeedback(Action<int, bool> feedback)
        {
            if (feedback != null)
            {
                // The three handlers are assigned rather than added, so they replace those from an
                // earlier call. With a null feedback, the earlier handlers stay in place.
                ByteDance.Union.AbsFeedbackService.Feedback_Open_Success = () =>
                {
                    Debug.Log("反馈系统打开成功");
                    feedback(0, true);
                };

                ByteDance.Union.AbsFeedbackService.Feedback_Open_OnError = (code, message) =>
                {
                    Debug.Log($"反馈系统打开失败: code={code},msg={message}");
                    feedback(0, false);
                };

                ByteDance.Union.AbsFeedbackService.Feedback_Close = (feedbackSuccess) =>
                {
                    // Auto-rotation is restored when feedback closes. Callers can tell the calls
                    // apart by the int argument: 0 for open results and 1 for the close result.
                    Screen.orientation = ScreenOrientation.AutoRotation;
                    Debug.Log("反馈系统关闭,用户反馈成功: " + feedbackSuccess);
                    feedback(1, feedbackSuccess);
                };
            }
            ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetFeedbackService().OpenUserFeedback();
        }

        public void InquireRedeemCode(string redeemCode, Action<bool, string> inquireCallback)
        {

            // Assignment replaces the handlers from any earlier inquiry, so overlapping inquiries
            // all report to the latest callback.
            ByteDance.Union.AbsRedemptonService.Redemption_Inquire_OnSuc = (string json) =>
            {
                Log("CheckRedeem isSuc = {0}, info = {1}", true, json);
                if (inquireCallback != null)
                {
                    inquireCallback(true, json);
                }
            };

            ByteDance.Union.AbsRedemptonService.Redemption_Inquire_OnError = (int code, string message) =>
            {
                Log("CheckRedeem isSuc = {0}, code = {1}, message = {2}", false, code, message);
                if (inquireCallback != null)
                {
                    // On error, the string argument carries the numeric code; the message is only
                    // logged.
                    inquireCallback(false, code.ToString());
                }
            };

            ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetRedemptonService().InquireRedeemCode(redeemCode);
        }

        public void ConfirmRedeemCode(string redeemCode, Action<bool, string> confirmCallback)
        {

            // Same replace-on-assign handling as InquireRedeemCode, but on the confirm slots.
            ByteDance.Union.AbsRedemptonService.Redemption_Confirm_OnSuc = (string result) =>
            {
                Log("ConfirmRedeem isSuc = {0}, result = {1}", true, result);
                if (confirmCallback != null)
                {
                    confirmCallback(true, result);
                }
            };

            ByteDance.Union.AbsRedemptonService.Redemption_Confirm_OnError = (int code, string message) =>
            {
                Log("ConfirmRedeem isSuc = {0}, code = {1}, message = {2}", false, code, message);
                if (confirmCallback != null)
                {
                    confirmCallback(false, code.ToString());
                }
            };

            ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetRedemptonService().ConfirmRedeemCode(redeemCode);
        }
    }
}
