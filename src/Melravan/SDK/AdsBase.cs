/*
 * Base for the ad managers: it holds the load and show state that subclasses feed with SDK events,
 * plus a ShowMediationAd hook. OnInit subscribes to events and starts a preload. A load success
 * stores the ad object and marks it available. A load failure clears the object and queues another
 * PreLoad with retryTime. ShowAd consumes availability, stores the caller's callback and either
 * shows the ad or closes at once. OnClose reports (isRewarded, isJumpLink) to the callback at most
 * once per ShowAd, resets those two flags and starts loading the next ad.
 */
using System;
using ByteDance.Union;

namespace Melravan.SDK
{
    public abstract class AdsBase : IMelravanSDKListener
    {
        protected Action<bool, bool> callback;
        
        //已经触发过点击
        protected bool isJumpLink;
        //已获取收益
        protected bool isRewarded;
        //已展示
        protected bool isShown;
        
        //当前广告是否可用
        protected bool isAvailable;
        /// <summary>
        /// Counts failures since the last successful load; OnLoadSuc resets it to 0.
        /// </summary>
        protected int curRetryCount;

        /// <summary>
        /// The SDK ad object from the last successful load. Each subclass casts it to its own type
        /// in ShowMediationAd.
        /// </summary>
        protected object absMediation;

        protected string moduleName = "AdsBase";
        /// <summary>
        /// -1 means retry without limit; a value n allows n retries after consecutive failures.
        /// </summary>
        protected int retryCount = -1;
        protected float retryTime = 5f;


        public AdsBase(string moduleName)
        {
            this.moduleName = moduleName;
        }

        public AdsBase()
        {
        }

        protected void Log(string format, params object[] args)
        {
            if (!MelravanSdkUtils.ShowLog) return;
            string msg = string.Format("AD({0}) : {1}", moduleName, format);
            UnityEngine.Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#FF33FF", msg), args);
        }

        public virtual void OnInit()
        {
            Log("OnInit");

            RegisterEvents();

            PreLoad();
        }

        public virtual void OnDestroy()
        {
            Log("OnDestroy");

            UnRegisterEvents();
        }

        protected virtual void RegisterEvents()
        {
            Log("RegisterEvents");
        }

        protected virtual void UnRegisterEvents()
        {
            Log("UnRegisterEvents");
        }

        protected virtual void PreLoad()
        {
            Log("PreLoad");
        }

        protected virtual void OnLoadSuc(object absMediation)
        {
            curRetryCount = 0;
            isAvailable = true;
            this.absMediation = absMediation;
            Log("OnLoadSuc");
        }

        protected virtual void OnLoadFail(int code, string msg)
        {
            Log("OnLoadFail code = {0}, msg = {1}", code, msg);

            absMediation = null;

            // With retryCount 2, the first two failures raise curRetryCount to 1 and 2 and retry;
            // the third raises it to 3 and stops. With -1 the short-circuit skips the increment.
            if (retryCount == -1 || ++curRetryCount <= retryCount)
            {
                UnitThreadUtil.QueueOnMainThread(() =>
                {
                    PreLoad();
                }, retryTime);
            }
        }

        protected virtual void OnShow()
        {
            Log("OnShow");
            isShown = true;
        }

        protected virtual void OnShowFailed()
        {
            Log("OnShowFailed");
        }

        protected virtual void OnTimeOver()
        {
            Log("OnTimeOver");
        }

        protected virtual void OnSkip()
        {
            Log("OnSkip");
        }

        protected virtual void OnClick()
        {
            Log("OnClick");
            isJumpLink = true;
        }

        protected virtual void OnPreClose()
        {

        }

        protected virtual void OnClose()
        {
            Log("OnClose");

            // The ad object is dropped and the next load starts before the callback runs.
            // isAvailable was cleared by ShowAd, so the subclass PreLoad does not return early.
            absMediation = null;
            PreLoad();

            // This subclass hook runs before the callback reads isRewarded, which lets the
            // FullScreen and Splash managers grant the reward on close.
            OnPreClose();

            if (callback != null)
            {
                callback(isRewarded, isJumpLink);
                callback = null;
            }

            isRewarded = false;
            isJumpLink = false;
        }

        protected virtual void OnRewardVerify()
        {
            Log("OnRewardVerify");
            isRewarded = true;
        }

        public void ShowAd(Action<bool, bool> callback)
        {
            Log("ShowAd");

            // Availability is read and then cleared, so the same ad can't be shown twice and the
            // PreLoad after close fetches a fresh one.
            bool isAdAvailable = IsAvailable();
            isAvailable = false;
            this.callback = callback;
            isJumpLink = false;
            isRewarded = false;
            isShown = false;

            // If nothing was loaded or the subclass couldn't show the ad, OnClose runs immediately
            // and the caller gets (false, false).
            if (!isAdAvailable || !ShowMediationAd())
            {
                OnClose();
            }
        }

        protected abstract bool ShowMediationAd();

        public virtual bool IsAvailable()
        {
            return isAvailable;
        }
    }
}
