// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;
using System.Collections.Generic;
using StandInSupport;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>The stand-in's own state and the host/test switches (not part of the SDK).</summary>
    public static class LightGameStandIn
    {
        internal const int LoadFrames = 3;
        internal const float AdSeconds = 0.5f;
        internal const float RewardAmount = 1f;
        internal const string RewardName = "reward";

        private static readonly List<ILGSdkInitCallback> _pendingInit = new List<ILGSdkInitCallback>();
        private static LightGameConfig _config;

        static LightGameStandIn()
        {
            EngineHost.Resetting += () =>
            {
                _config = null;
                _pendingInit.Clear();
                FailNextAdLoad = false;
                CloseNextAdEarly = false;
            };
        }

        /// <summary>The next ad load (rewarded, full-screen or splash) answers an error; cleared when used.</summary>
        public static bool FailNextAdLoad { get; set; }

        /// <summary>The next ad shown is closed right after it shows, with no reward; cleared when used.</summary>
        public static bool CloseNextAdEarly { get; set; }

        internal static bool IsInitialized => _config != null;

        internal static void Init(LightGameConfig config)
        {
            _config = config;
            Write($"init app '{config.AppId}' ({config.AppName}), channel '{config.Channel}', login mode {config.Mode}, " +
                  $"privacy {config.PrivacyUpdated}/{config.PrivacyValid}");
            foreach (var callback in _pendingInit)
            {
                StandInLoop.Post(callback.OnInitSuccess);
            }

            _pendingInit.Clear();
        }

        internal static void AddInitCallback(ILGSdkInitCallback callback)
        {
            if (IsInitialized)
            {
                StandInLoop.Post(callback.OnInitSuccess);
            }
            else
            {
                _pendingInit.Add(callback);
            }
        }

        // True (with the SDK's error code and message) when the ad load must fail.
        internal static bool LoadFails(string kind, string adId, out int code, out string message)
        {
            code = 0;
            message = null;
            if (!IsInitialized)
            {
                code = -2;
                message = "sdk not initialized";
            }
            else if (string.IsNullOrEmpty(adId))
            {
                code = 40001;
                message = "ad unit id is empty";
            }
            else if (FailNextAdLoad)
            {
                FailNextAdLoad = false;
                code = 20001;
                message = "no ad to fill";
            }

            if (message != null)
            {
                Write($"{kind} ad load failed ({adId}): {code} {message}");
            }

            return message != null;
        }

        internal static bool TakeCloseNextAdEarly()
        {
            var value = CloseNextAdEarly;
            CloseNextAdEarly = false;
            return value;
        }

        internal static LGSDKBaseResult NotInitialized()
        {
            return new LGSDKBaseResult { Errno = -2, ErrMsg = "sdk not initialized" };
        }

        internal static LGUser Visitor()
        {
            var openId = StoredId("openid");
            return new LGUser { OpenID = openId, NickName = "Visitor-" + openId.Substring(0, 6) };
        }

        internal static string StoredId(string name)
        {
            var key = "LightGameStandIn." + name;
            var id = PlayerPrefs.GetString(key, "");
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(key, id);
                PlayerPrefs.Save();
            }

            return id;
        }

        internal static void Write(string message)
        {
            Console.Error.WriteLine("[LG] " + message);
        }
    }
}
