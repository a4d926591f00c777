/*
 * Runs one rewarded-video attempt and routes its outcome to caller callbacks. Callers chain
 * OnSuccess, OnFail and RewardType, then call Trigger, which asks MelravanSdkUtils for a ready
 * video and shows it with a click report, or fails at once. The RocAdController handlers form a
 * second, event-driven path whose handlers remove themselves once they handle a rewarded-video
 * event. Every failure branch invokes the failure callback and clears both callbacks.
 */
using System;
using System.Collections;
using RocketAd.Models;
using RocketUtils.Models;
using RocketCoroutine;
using UnityEngine;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RocketAd;
using RocketLog;

namespace Game.Scripts.Utility.RewardedAds
{
    [Serializable]
    public class RewardedAdTrigger : IDisposable
    {
        [SerializeField] private string _reason;
        [SerializeField] private float _requestAwaiterTimeout;
        [SerializeField] private RewardedTriggerPipe _triggerPipe;

        private Coroutine _routine;
        private Action _successCallback;
        private Action _failureCallback;
        private string _rewardType;
        private RocLog Log = new RocLog("RewardedAdTrigger", DebugLevels.Debug);
        public string name => _reason;

        /// <summary>
        /// Key that ties the timeout coroutine to this instance through its hash code, so
        /// CoroutineController can check and stop it.
        /// </summary>
        private string WaitRoutineKey => $"{nameof(WaitForRequestResultRoutine)}-{GetHashCode()}";

        /// <summary>
        /// Detaches all three event handlers and drops both callbacks; removing a C# event handler
        /// that was never added is harmless, so this works in any state.
        /// </summary>
        public void Dispose()
        {
            RocAdController.AdStarted -= OnAdStarted;
            RocAdController.AdRequestResult -= OnAdRequestResult;
            RocAdController.AdFinished -= OnAdFinished;
            _failureCallback = null;
            _successCallback = null;
        }

        /// <summary>
        /// Returns this so configuration chains; each setter replaces any earlier callback rather
        /// than adding to it.
        /// </summary>
        public RewardedAdTrigger OnSuccess(Action callback)
        {
            _successCallback = callback;
            return this;
        }
        
        public RewardedAdTrigger RewardType(string rewardType){
            _rewardType = rewardType;
            return this;
        }

        public RewardedAdTrigger OnFail(Action callback)
        {
            _failureCallback = callback;
            return this;
        }

        public void ChangeReason(string reason)
        {
            _reason = reason;
        }

        public void Trigger()
        {
            Log.Debug($"Trigger called for {_reason}");
            if (MelravanSdkUtils.IsRewardVideoAvailable())
            {
                // The SDK callback's first flag decides the outcome; after success only
                // _successCallback is cleared, so the failure callback stays set, while a failure
                // clears both.
                MelravanSdkUtils.ShowRewardVideo((isReward, isJumpLink)=>{
                    if (isReward)
                    {
                        _successCallback?.Invoke();
                        _successCallback = null;
                    }
                    else
                    {
                        _failureCallback?.Invoke();
                        _successCallback = null;
                        _failureCallback = null;
                    }
                    
                });
                // Reported once for every Trigger that found a video, whatever the later outcome.
                reportClickAdsButton();
                Log.Debug($"Video ready, display rewarded {_reason}");
            }
            else
            {
                Debug.LogErrorFormat("ShowRewardVideo 激励视频广告没准备好！");
                // Unlike the SDK-callback failure, this path also notifies _triggerPipe, so
                // handlers such as GameRewardedAdTriggerHandler lift the blocker and show the
                // not-ready overlay.
                _triggerPipe.OnAdNotReady();
                _failureCallback?.Invoke();
                _successCallback = null;
                _failureCallback = null;
            }
        }

        /// <summary>
        /// Stamps the reward type and a fixed type label onto ReportManager before reporting; if
        /// RewardType was never called, the position is null.
        /// </summary>
        public void reportClickAdsButton(){
            ReportManager.CurrentRewardAdPosition = _rewardType;
            ReportManager.CurrentRewardAdPositionType = "激励广告";
            ReportManager.ReportRewardAdClick();
        }
        private void OnAdRequestResult(AdFormat format, AdNetworkResult networkResult)
        {
            // Ignores other formats without unsubscribing, so the handler stays attached until a
            // rewarded-video result arrives.
            if (format != AdFormat.RewardedVideo) return;
            Log.Debug($"Ad request result: {networkResult} {_reason}");
            RocAdController.AdRequestResult -= OnAdRequestResult;

            // A result arriving first cancels the pending timeout so WaitForRequestResultRoutine
            // cannot also fail the same attempt.
            if (CoroutineController.IsCoroutineRunning(WaitRoutineKey))
            {
                CoroutineController.StopCoroutine(WaitRoutineKey);
            }

            // Fill means an ad is available: listen for start and finish, then show it under
            // _reason; any other result is treated as not ready.
            if (networkResult == AdNetworkResult.Fill)
            {
                
                _triggerPipe.OnAdReady();
                RocAdController.AdFinished += OnAdFinished;
                RocAdController.AdStarted += OnAdStarted;
                RocAdController.AdRequestResult -= OnAdRequestResult;
                RocAdController.Instance.StartRewarded(this._reason);
            }
            else
            {
                _triggerPipe.OnAdNotReady();
                RocAdController.AdRequestResult -= OnAdRequestResult;
                RocAdController.AdFinished -= OnAdFinished;
                RocAdController.AdStarted -= OnAdStarted;
                _failureCallback?.Invoke();
                _successCallback = null;
                _failureCallback = null;
            }
        }

        private void OnAdStarted(AdFormat format)
        {
            RocAdController.AdStarted -= OnAdStarted;
        }

        /// <summary>
        /// Timeout path: after _requestAwaiterTimeout seconds it detaches all handlers and fails
        /// the attempt the same way a non-Fill result does.
        /// </summary>
        private IEnumerator WaitForRequestResultRoutine()
        {
            yield return new WaitForSeconds(_requestAwaiterTimeout);
            Log.Debug($"Request timeout {_reason}");
            RocAdController.AdRequestResult -= OnAdRequestResult;
            RocAdController.AdFinished -= OnAdFinished;
            RocAdController.AdStarted -= OnAdStarted;
            _routine = null;
            _triggerPipe.OnAdNotReady();
            _failureCallback?.Invoke();
            _successCallback = null;
            _failureCallback = null;
        }

        /// <summary>
        /// Only rewarded-video finishes count; Watched fires success, and any other user result
        /// fires failure and clears both callbacks.
        /// </summary>
        private void OnAdFinished(AdFormat format, AdUserResult result)
        {
            if (format == AdFormat.RewardedVideo)
            {
                RocAdController.AdRequestResult -= OnAdRequestResult;
                RocAdController.AdFinished -= OnAdFinished;
                RocAdController.AdStarted -= OnAdStarted;
                if (result == AdUserResult.Watched)
                {
                    _triggerPipe.OnAdFinished(true);
                    _successCallback?.Invoke();
                    _successCallback = null;
                }
                else
                {
                    _triggerPipe.OnAdFinished(false);
                    _failureCallback?.Invoke();
                    _successCallback = null;
                    _failureCallback = null;
                }
            }
        }
    }
}
