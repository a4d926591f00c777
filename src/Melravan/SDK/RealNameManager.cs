/*
 * Runs the SDK's real-name verification and its device verification check, passing itself as the
 * SDK callback object for both. Each public call stores one caller callback and starts the
 * request. The matching explicit interface method delivers the result once and clears that
 * callback, so repeated SDK calls reach no one. The two flows use separate fields, so they can be
 * pending at the same time.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{
    public class RealNameManager : IMelravanSDKListener, ILGRealNameVerifiedCallback, ILGDeviceRealNameVerifiedInfoCallback
    {
        /// <summary>
        /// callback serves OnRealNameVerified and checkCallback serves OnRealNameCheck; a new call
        /// replaces a pending one.
        /// </summary>
        private Action<bool, object> callback;
        private Action<bool, object, object> checkCallback;

        private string moduleName = "RealName";

        public RealNameManager()
        {
        }

        public RealNameManager(string moduleName)
        {
            this.moduleName = moduleName;
        }

        private void Log(string format, params object[] args)
        {
            if (!MelravanSdkUtils.ShowLog) return;
            string msg = string.Format("{0} : {1}", moduleName, format);
            Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#FF6600", msg), args);
        }

        public void OnInit()
        {
            Log("OnInit");
            RegisterEvents();
        }

        public void OnDestroy()
        {
            Log("OnDestroy");
            UnRegisterEvents();
        }

        private void RegisterEvents()
        {
        }

        private void UnRegisterEvents()
        {
        }


        /// <summary>
        /// Explicit implementations keep apart the same-named OnSuc and OnFail methods that each
        /// interface declares.
        /// </summary>
        void ILGRealNameVerifiedCallback.OnFail(LGSDKBaseResult result)
        {
            if (callback != null)
            {
                callback(false, result);
                callback = null;
            }
        }

        void ILGRealNameVerifiedCallback.OnSuc(bool isAdult)
        {
            if (callback != null)
            {
                // Success passes isAdult boxed as the object; failure passes the LGSDKBaseResult
                // instead.
                callback(true, isAdult);
                callback = null;
            }
        }

        void ILGDeviceRealNameVerifiedInfoCallback.OnSuc(bool isRealNameVerified, bool isAdult)
        {
            if (checkCallback != null)
            {
                // The arguments are (true, isRealNameVerified, isAdult) on success and (false,
                // result, null) on failure, so check the first flag before casting.
                checkCallback(true, isRealNameVerified, isAdult);
                checkCallback = null;
            }
        }

        void ILGDeviceRealNameVerifiedInfoCallback.OnFail(LGSDKBaseResult result)
        {
            if (checkCallback != null)
            {
                checkCallback(false, result, null);
                checkCallback = null;
            }
        }


        public void OnRealNameVerified(Action<bool, object> callback)
        {
            this.callback = callback;
            LightGameSdkHelper.LightGameSDK.RealNameVerified(this);
        }

        public void OnRealNameCheck(Action<bool, object, object> callback)
        {
            this.checkCallback = callback;
            LightGameSdkHelper.LightGameSDK.GetDeviceRealNameVerifiedInfo(this);
        }
    }
}
