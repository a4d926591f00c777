/*
 * Wraps a static ad network so that banner, interstitial and rewarded video ads can be loaded,
 * cached and shown from one persistent object. ToggleAds sets which formats are enabled, then
 * waits for a connection before it resolves the ad unit keys, initializes the network and seeds a
 * queue of cache requests. A coroutine drains that queue at one action per second while online.
 * Network callbacks move each ad unit between a caching list and a ready list, re-queue loads
 * after failures, expiry or closing, and forward results through public events. Public start
 * methods check those lists before showing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdMediation;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RocketAd.Models;
using RocketCoroutine;
using RocketLog;
using RocketUtils;
using RocketUtils.Models;
using RocketUtils.SerializableDictionary;
using UnityEngine;

namespace RocketAd
{
    /// <summary>
    /// Unity adds a RocAdController to the same GameObject when this component is added, and keeps
    /// it from being removed while this one is there.
    /// </summary>
    [RequireComponent(typeof(RocAdController))]
    public class RocAd : SingletonBehaviour<RocAd>
    {
        /// <summary>
        /// Set only in the AdNetwork.Initialize completion callback; DoAfterInitialized reads it to
        /// decide whether to run an action at once or defer it.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Serialized map from bundle identifier to per-platform, per-environment key sets;
        /// PopulateKeys looks up Application.identifier in it.
        /// </summary>
        [Header("Mopub Key Config")] [SerializeField]
        private AdUnitKeys _adUnitKeys;

        /// <summary>
        /// Not serialized, so every key lookup uses Production unless this initializer changes; a
        /// bundle whose settings lack a Production entry gets no keys.
        /// </summary>
        private AdEnvironment _adEnvironment = AdEnvironment.Production;
        
        [Space]

        [SerializeField]
        private NetworkConfig _networkConfig;

        [Space]

        [SerializeField]
        private string _appStoreId;

        /// <summary>
        /// Seconds WaitForRewardedVideo waits for a caching rewarded video to fill before it
        /// reports the video as not available.
        /// </summary>
        private int _rewardedVideoWaitTimeout = 5;   // in seconds

        private NetworkConfig _lastSavedConfig;
        private AdUnit _adUnit;
        private string _bannerAdUnit;
        private string _interstitialAdUnit;
        private string _rewardedVideoAdUnit;
        private bool _isBannerEnabled;
        private bool _isInterstitialEnabled;
        private bool _isRewardedVideoEnabled;

        /// <summary>
        /// Ad unit ids that have loaded and not yet been shown, expired or failed; the Is...Ready
        /// checks read this list.
        /// </summary>
        private List<string> _readyAdUnits = new List<string>();
        /// <summary>
        /// Ad unit ids with a load request outstanding; an id normally sits in only one of the two
        /// lists, since the load callbacks remove it here before adding it to the ready list.
        /// </summary>
        private List<string> _cachingAdUnits = new List<string>();
        /// <summary>
        /// True from the start of a rewarded wait until a fill arrives or the timeout fires; the
        /// timeout callback acts only while it is still true.
        /// </summary>
        private bool _isWaitingForRewardedVideo;
        private bool _videoWatchedState;
        /// <summary>
        /// Stored when a rewarded video is started or waited for and passed back unchanged through
        /// RewardedVideoFinished.
        /// </summary>
        private string _rewardedVideoReason;
        /// <summary>
        /// Consecutive banner failures; reset to zero on a successful banner load and used to
        /// stretch the retry delay.
        /// </summary>
        private int _bannerFailCount;
        private bool _bannerInitialized;
        private bool _rewardedInitialized;
        private bool _interstitialInitialized;
        /// <summary>
        /// Remembers whether the caller wants the banner shown once it loads; OnBannerLoaded hides
        /// a freshly loaded banner when this is false.
        /// </summary>
        private bool _showBannerOnLoad;

        /// <summary>
        /// Public so callers can read the banner state; ShowBanner, HideBanner and OnBannerLoaded
        /// keep it in step.
        /// </summary>
        [HideInInspector]
        public bool IsBannerVisible;
        protected readonly RocLog Log = new RocLog(nameof(RocAd), DebugLevels.Debug);
        /// <summary>
        /// Deferred cache requests, run one at a time by CacheAdsCoroutine; failure and close
        /// handlers add retries here instead of loading directly.
        /// </summary>
        private readonly Queue<Action> _cacheQueue = new Queue<Action>();
        /// <summary>
        /// Kept so DisableAllAds can stop the running drain loop.
        /// </summary>
        private IEnumerator _cacheCoroutine;

        /// <summary>
        /// Raised once when the network reports initialization done; DoAfterInitialized attaches
        /// one-shot handlers to it.
        /// </summary>
        private event Action _initialized;

        /// <summary>
        /// Raised for each load outcome per format; WaitForRewardedVideo also listens to it
        /// internally to learn when a waited-for video fills.
        /// </summary>
        public event Action<AdFormat, AdNetworkResult> AdRequestResult;
        public event Action<AdFormat> AdStarted;
        public event Action<AdFormat, AdUserResult> AdFinished;
        /// <summary>
        /// Unlike AdFinished, this carries the reason string given to StartRewardedVideo.
        /// </summary>
        public event Action<string, AdUserResult> RewardedVideoFinished;
        public event Action<bool> BannerVisibilityStateChanged;
        /// <summary>
        /// Carries IsRewardedVideoWatchable(), re-evaluated when connectivity changes, a rewarded
        /// cache starts, or a rewarded request turns out unavailable.
        /// </summary>
        public event Action<bool> RewardedVideoWatchableStateChanged;
        public event Action InterstitialStartAttempted;
        public event Action StartedToWaitForRewardedVideo;
        public event Action StoppedToWaitForRewardedVideo;

        #region Utility Variables

        /// <summary>
        /// A format counts as active only when it is both enabled and has a non-empty key, so an
        /// enabled format with no configured key is treated as off.
        /// </summary>
        private bool IsBannerActive => _isBannerEnabled && !string.IsNullOrEmpty(_bannerAdUnit);
        private bool IsInterstitialActive => _isInterstitialEnabled && !string.IsNullOrEmpty(_interstitialAdUnit);
        private bool IsRewardedVideoActive => _isRewardedVideoEnabled && !string.IsNullOrEmpty(_rewardedVideoAdUnit);
        /// <summary>
        /// Retry delay in seconds that grows with failures and is capped at 30: a count of 1 gives
        /// 5 × 2 = 10, 2 gives 15, 5 gives 30, and 7 gives 40 clamped to 30.
        /// </summary>
        private int BannerRequestDelay => Mathf.Clamp(5 * (_bannerFailCount + 1), 5, 30);

        #endregion

        #region Utility Methods

        public bool IsBannerReady()
        {
            return _readyAdUnits.Contains(_bannerAdUnit);
        }

        public bool IsInterstitialReady()
        {
            return _readyAdUnits.Contains(_interstitialAdUnit);
        }

        public bool IsRewardedVideoReady()
        {
            return _readyAdUnits.Contains(_rewardedVideoAdUnit);
        }

        public bool IsBannerCaching()
        {
            return _cachingAdUnits.Contains(_bannerAdUnit);
        }

        public bool IsInterstitialCaching()
        {
            return _cachingAdUnits.Contains(_interstitialAdUnit);
        }

        public bool IsRewardedVideoCaching()
        {
            return _cachingAdUnits.Contains(_rewardedVideoAdUnit);
        }

        /// <summary>
        /// A video that is still caching counts as watchable because StartRewardedVideo can wait
        /// for it to fill, but only while a connection exists.
        /// </summary>
        public bool IsRewardedVideoWatchable()
        {
            return InternetConnectionController.HasConnection && (IsRewardedVideoReady() || IsRewardedVideoCaching());
        }

        /// <summary>
        /// Ignores ids already in the list, so repeated load callbacks leave one entry per id.
        /// </summary>
        private void MarkAdUnitAsReady(string adUnitId)
        {
            if(!_readyAdUnits.Contains(adUnitId))
            {
                Log.Debug($"Ad Unit {adUnitId} marked as ready.");
                _readyAdUnits.Add(adUnitId);
            }
        }

        /// <summary>
        /// Drops an id from the ready list once its ad is shown, expired or failed, so the next
        /// ready check forces a new cache; a no-op if it isn't there.
        /// </summary>
        private void UseAdUnit(string adUnitId)
        {
            if(_readyAdUnits.Contains(adUnitId))
            {
                Log.Debug($"Ad Unit {adUnitId} used.");
                _readyAdUnits.Remove(adUnitId);
            }
        }

        private void MarkAdUnitAsCaching(string adUnitId)
        {
            if(!_cachingAdUnits.Contains(adUnitId))
            {
                Log.Debug($"Ad Unit {adUnitId} marked as caching.");
                _cachingAdUnits.Add(adUnitId);
            }
        }

        private void RemoveAdUnitFromCache(string adUnitId)
        {
            if(_cachingAdUnits.Contains(adUnitId))
            {
                Log.Debug($"Ad Unit {adUnitId} removed from cache.");
                _cachingAdUnits.Remove(adUnitId);
            }
        }

        private string GenerateKeyword()
        {
            return "";
        }

        #endregion

        #region Pre Ad Set Up

        /// <summary>
        /// Runs when the singleton wakes: keeps the object across scene loads and subscribes every
        /// network callback; OnDestroy removes the same set.
        /// </summary>
        protected override void OnAwake()
        {
            DontDestroyOnLoad(gameObject);
            InternetConnectionController.Initialize();
            AdNetwork.BannerLoaded += OnBannerLoaded;
            AdNetwork.BannerFailed += OnBannerFailed;
            AdNetwork.InterstitialLoaded += OnInterstitialLoaded;
            AdNetwork.InterstitialFailed += OnInterstitialFailed;
            AdNetwork.InterstitialShown += OnInterstitialShown;
            AdNetwork.InterstitialExpired += OnInterstitialExpired;
            AdNetwork.InterstitialDismissed += OnInterstitialDismissed;
            AdNetwork.RewardedVideoLoaded += OnRewardedVideoLoaded;
            AdNetwork.RewardedVideoFailed += OnRewardedVideoFailed;
            AdNetwork.RewardedVideoShown += OnRewardedVideoShown;
            AdNetwork.RewardedVideoReceivedReward += OnVideoReceivedReward;
            AdNetwork.RewardedVideoClicked += OnRewardedVideoClicked;
            AdNetwork.RewardedVideoExpired += OnRewardedVideoExpired;
            AdNetwork.RewardedVideoClosed += OnRewardedVideoClosed;
            AdNetwork.RewardedVideoFailedToPlay += OnRewardedVideoFailedToPlay;
        }

        /// <summary>
        /// Resolves keys first; if none resolved, the network is never initialized and actions
        /// passed to DoAfterInitialized stay pending.
        /// </summary>
        private void Initialize()
        {
            PopulateKeys();
            
            if (_adUnit == null)
            {
                return;
            }

            // Takes the first non-empty key in the order banner, interstitial, rewarded only to
            // confirm at least one exists before initializing.
            var adUnitId = _bannerAdUnit;

            if (string.IsNullOrEmpty(adUnitId))
            {
                adUnitId = _interstitialAdUnit;
            }

            if (string.IsNullOrEmpty(adUnitId))
            {
                adUnitId = _rewardedVideoAdUnit;
            }

            // With all three keys empty the method returns before initializing the network or
            // subscribing to connection changes.
            if (string.IsNullOrEmpty(adUnitId))
            {
                Log.Error("AdUnitId is EMPTY. Please enter valid keys on RocketAd!");
                return;
            }

            // The connection handler is attached only after initialization has been requested, so
            // watchable-state updates start from this point.
            InitializeMopub(adUnitId);
            InternetConnectionController.StatusChanged += OnConnectionStatusChanged;
        }

        private void InitializeMopub(string adUnitId)
        {
            AdNetwork.Initialize(() =>
            {
                _isInitialized = true;
                _initialized?.Invoke();
            });
        }
        
        /// <summary>
        /// Reads the key set for the current bundle identifier and platform; any missing level logs
        /// an error and leaves _adUnit and the three keys as they were.
        /// </summary>
        private void PopulateKeys()
        {
            if (!_adUnitKeys.Contains(Application.identifier))
            {
                Log.Error("Bundle id does NOT exist in Ad Settings! Skip Initialization...");
                return;
            }
            
            var platformSettings = _adUnitKeys[Application.identifier];
            // iPhone and Android read their own settings; every other platform, such as the
            // editor, falls back to the iOS settings.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:            
                    if (!platformSettings.IOS.Contains(_adEnvironment))
                    {
                        Log.Error($"{_adEnvironment} environment does NOT exist in IOS for {Application.identifier} bundle! Check RocketAd settings.", "");
                        return;
                    }
                    _adUnit = platformSettings.IOS[_adEnvironment];
                    break;
                    
                case RuntimePlatform.Android:
                    if (!platformSettings.Android.Contains(_adEnvironment))
                    {
                        Log.Error($"{_adEnvironment} environment does NOT exist in Android for {Application.identifier} bundle! Check RocketAd settings.", "");
                        return;
                    }
                    _adUnit = platformSettings.Android[_adEnvironment];
                    break;
                    
                default:
                    if (!platformSettings.IOS.Contains(_adEnvironment))
                    {
                        Log.Error($"{_adEnvironment} environment does NOT exist in IOS for {Application.identifier} bundle! Check RocketAd settings.", "");
                        return;
                    }
                    _adUnit = platformSettings.IOS[_adEnvironment];
                    break;
            }
            
            _bannerAdUnit = _adUnit.BannerKey;
            _interstitialAdUnit = _adUnit.InterstitialKey;
            _rewardedVideoAdUnit = _adUnit.RewardedKey;
        }
        
        /// <summary>
        /// Ignores the new status value and re-evaluates watchability, which itself reads the
        /// connection state.
        /// </summary>
        private void OnConnectionStatusChanged(bool status)
        {
            RewardedVideoWatchableStateChanged?.Invoke(IsRewardedVideoWatchable());
        }
        #endregion

        #region Ad Initialization

        /// <summary>
        /// The enabled flags change at once, but initialization, direct loads and cache seeding are
        /// deferred to the callback given to DoAfterConnectionAvailable.
        /// </summary>
        public void ToggleAds(bool enableBanner, bool enableInterstitial, bool enableRewardedVideo)
        {
            _isBannerEnabled = enableBanner;
            _isInterstitialEnabled = enableInterstitial;
            _isRewardedVideoEnabled = enableRewardedVideo;

            // Order matters here: Initialize fills the ad unit keys that LoadActiveAds and
            // CacheActiveAds rely on through the Is...Active checks.
            InternetConnectionController.DoAfterConnectionAvailable(() =>
            {
                Initialize();
                LoadActiveAds();
                CacheActiveAds();
            });
        }

        /// <summary>
        /// Issues a load for each active format without adding it to the caching list, so the ready
        /// and caching checks don't see these requests until their load callbacks arrive.
        /// </summary>
        private void LoadActiveAds()
        {
            if (IsBannerActive)
            {
                AdNetwork.LoadBanner(_bannerAdUnit);
            }

            if (IsInterstitialActive)
            {
                AdNetwork.LoadInterstitial(_interstitialAdUnit);
            }

            if (IsRewardedVideoActive)
            {
                AdNetwork.LoadRewardedVideo(_rewardedVideoAdUnit);
            }
        }

        #endregion

        #region Event Listeners and Callbacks

        /// <summary>
        /// Removes each handler OnAwake attached, so the static network events stop calling into a
        /// destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            AdNetwork.BannerLoaded -= OnBannerLoaded;
            AdNetwork.BannerFailed -= OnBannerFailed;
            AdNetwork.InterstitialLoaded -= OnInterstitialLoaded;
            AdNetwork.InterstitialFailed -= OnInterstitialFailed;
            AdNetwork.InterstitialShown -= OnInterstitialShown;
            AdNetwork.InterstitialExpired -= OnInterstitialExpired;
            AdNetwork.InterstitialDismissed -= OnInterstitialDismissed;
            AdNetwork.RewardedVideoLoaded -= OnRewardedVideoLoaded;
            AdNetwork.RewardedVideoFailed -= OnRewardedVideoFailed;
            AdNetwork.RewardedVideoShown -= OnRewardedVideoShown;
            AdNetwork.RewardedVideoReceivedReward -= OnVideoReceivedReward;
            AdNetwork.RewardedVideoClicked -= OnRewardedVideoClicked;
            AdNetwork.RewardedVideoExpired -= OnRewardedVideoExpired;
            AdNetwork.RewardedVideoClosed -= OnRewardedVideoClosed;
            AdNetwork.RewardedVideoFailedToPlay -= OnRewardedVideoFailedToPlay;
        }

        #endregion

        #region Remove

        /// <summary>
        /// Each argument says whether to remove that format, and each enabled flag is overwritten
        /// with its negation, so passing false re-enables that format; for example, RemoveAds(true,
        /// false, false) turns banners off and interstitials and rewarded videos on.
        /// </summary>
        public void RemoveAds(bool banner, bool interstitial, bool rewardedVideo)
        {
            Log.Debug($"Banner: {banner} Interstitial: {interstitial} Rewarded: {rewardedVideo}");
            
            _isBannerEnabled = !banner;
            _isInterstitialEnabled = !interstitial;
            _isRewardedVideoEnabled = !rewardedVideo;
            
            // Hiding still works even though banners were just disabled, because
            // ToggleBannerVisibility blocks only show requests for an inactive banner.
            if (banner)
            {    
                ToggleBannerVisibility(false);
            }
        }

        /// <summary>
        /// Stops the drain loop and empties the queue before removing all formats; retries
        /// scheduled by pending timers can still enqueue later but are not run until CacheActiveAds
        /// starts a new loop.
        /// </summary>
        public void DisableAllAds()
        {
            Log.Debug("Disable All Ads");

            if (_cacheCoroutine != null)
            {
                CoroutineController.StopCoroutine(_cacheCoroutine);                
            }
            
            _cacheQueue.Clear();
            RemoveAds(true, true, true);
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// A successful load clears the failure streak and moves the unit from caching to ready
        /// before deciding visibility.
        /// </summary>
        private void OnBannerLoaded(string adUnitId, float height)
        {
            Log.Info("Banner has been loaded");
            _bannerFailCount = 0;
            RemoveAdUnitFromCache(adUnitId);
            MarkAdUnitAsReady(adUnitId);
            
            // When nobody asked to show it, the newly loaded banner is hidden; otherwise only the
            // flag is set, without calling ShowBanner or raising BannerVisibilityStateChanged.
            if(!_showBannerOnLoad)
            {
                Log.Info("Hide Banner");
                ToggleBannerVisibility(false);
            }
            else
            {
                IsBannerVisible = true;
            }

            AdRequestResult?.Invoke(AdFormat.Banner, AdNetworkResult.Fill);
        }

        /// <summary>
        /// Clears the unit from both lists so it is neither ready nor caching, which lets the later
        /// CacheBanner call pass its checks.
        /// </summary>
        private void OnBannerFailed(string adUnitId, string errorMsg)
        {
            Log.Error("Banner error: " + errorMsg);
            RemoveAdUnitFromCache(adUnitId);
            UseAdUnit(adUnitId);
            // Incremented before the delay is read, so the first failure waits 10 seconds, not 5.
            _bannerFailCount++;

            // The timer only enqueues the retry; the actual request also waits for the drain
            // loop's next tick and a connection.
            CoroutineController.DoAfterGivenTime(BannerRequestDelay, () => { _cacheQueue.Enqueue(CacheBanner); });
            // A case-sensitive substring match on the error text separates a no-fill from any
            // other failure.
            var networkResult = errorMsg.Contains("No ads found") ? AdNetworkResult.NoFill : AdNetworkResult.Fail;
            AdRequestResult?.Invoke(AdFormat.Banner, networkResult);
        }

        private void OnInterstitialLoaded(string adUnitId)
        {
            Log.Info("Interstitial has been loaded");
            RemoveAdUnitFromCache(adUnitId);
            MarkAdUnitAsReady(adUnitId);
            AdRequestResult?.Invoke(AdFormat.Interstitial, AdNetworkResult.Fill);
        }

        /// <summary>
        /// Re-queues a cache at once, with no back-off; the one-second drain interval is the only
        /// spacing between retries.
        /// </summary>
        private void OnInterstitialFailed(string adUnitId, string errorCode)
        {
            Log.Error("Interstitial error: " + errorCode);
            RemoveAdUnitFromCache(adUnitId);
            _cacheQueue.Enqueue(CacheInterstitial);
            var networkResult = errorCode.Contains("No ads found") ? AdNetworkResult.NoFill : AdNetworkResult.Fail;
            AdRequestResult?.Invoke(AdFormat.Interstitial, networkResult);
        }

        private void OnInterstitialShown(string adUnitId)
        {
            Log.Info("Interstitial Shown");
            AdStarted?.Invoke(AdFormat.Interstitial);
        }

        /// <summary>
        /// Expired ads leave the ready list so the queued cache is not rejected as already cached.
        /// </summary>
        private void OnInterstitialExpired(string adUnitId)
        {
            UseAdUnit(adUnitId);
            _cacheQueue.Enqueue(CacheInterstitial);
            Log.Warning("Interstitial Expired");
        }

        /// <summary>
        /// A dismissed interstitial is always reported as Watched; no other outcome is reported for
        /// this format.
        /// </summary>
        private void OnInterstitialDismissed(string adUnitId)
        {
            Log.Info("Interstitial Dismissed");
            _cacheQueue.Enqueue(CacheInterstitial);
            AdFinished?.Invoke(AdFormat.Interstitial, AdUserResult.Watched);
        }

        /// <summary>
        /// Resets the reward flag so that a reward from an earlier video can't mark the new one as
        /// watched.
        /// </summary>
        private void OnRewardedVideoLoaded(string adUnitId)
        {
            Log.Info("Rewarded Video has been loaded");
            RemoveAdUnitFromCache(adUnitId);
            MarkAdUnitAsReady(adUnitId);
            _videoWatchedState = false;
            AdRequestResult?.Invoke(AdFormat.RewardedVideo, AdNetworkResult.Fill);
        }

        /// <summary>
        /// The retry is queued with a 5-second request delay, so the unit is marked caching at
        /// dequeue and loaded five seconds later.
        /// </summary>
        private void OnRewardedVideoFailed(string adUnitId, string errorMsg)
        {
            Log.Error("Rewarded Video error: " + errorMsg);

            RemoveAdUnitFromCache(adUnitId);
            _cacheQueue.Enqueue(() => CacheRewardedVideo(5));
            var networkResult = errorMsg.Contains("No ads found") ? AdNetworkResult.NoFill : AdNetworkResult.Fail;
            AdRequestResult?.Invoke(AdFormat.RewardedVideo, networkResult);
        }

        private void OnRewardedVideoShown(string adUnitId)
        {
            Log.Info("Rewarded Video Shown");
            AdStarted?.Invoke(AdFormat.RewardedVideo);
        }

        /// <summary>
        /// Only sets the flag; the outcome is reported from OnRewardedVideoClosed, which reads it.
        /// </summary>
        private void OnVideoReceivedReward(string adUnitId, string label, float amount)
        {
            Log.Info("Rewarded Video Received Reward");
            _videoWatchedState = true;
        }

        private void OnRewardedVideoClicked(string adUnitId)
        {
            Log.Warning("Rewarded Video Clicked");
        }

        /// <summary>
        /// Drops the expired unit from the ready list so the queued cache can request a new one.
        /// </summary>
        private void OnRewardedVideoExpired(string adUnitId)
        {
            UseAdUnit(adUnitId);
            _cacheQueue.Enqueue(() => CacheRewardedVideo());
            Log.Warning("Rewarded Video Expired");
        }

        /// <summary>
        /// Queues a new cache, then reads the reward flag 0.2 seconds later, so a reward callback
        /// that arrives within that window after close still yields Watched rather than Aborted.
        /// </summary>
        private void OnRewardedVideoClosed(string adUnitId)
        {
            Log.Info("Rewarded Video Closed");
            _cacheQueue.Enqueue(() => CacheRewardedVideo());
            
            CoroutineController.DoAfterGivenTime(0.2f, () =>
            {
                var result = _videoWatchedState ? AdUserResult.Watched : AdUserResult.Aborted;
                Log.Debug("Rewarded Video Watch State " + result);
                AdFinished?.Invoke(AdFormat.RewardedVideo, result);
                RewardedVideoFinished?.Invoke(_rewardedVideoReason, result);
            });
        }

        /// <summary>
        /// Clears the reward flag and both list entries before re-queuing, so the failed unit reads
        /// as neither ready nor caching until the cache runs.
        /// </summary>
        private void OnRewardedVideoFailedToPlay(string adUnitId, string errorMsg)
        {
            Log.Error("Rewarded Video Failed to play. Error: " + errorMsg);
            _videoWatchedState = false;
            UseAdUnit(adUnitId);
            RemoveAdUnitFromCache(adUnitId);
            Log.Debug("Enqueue rewarded video");
            _cacheQueue.Enqueue(() => CacheRewardedVideo());
            AdFinished?.Invoke(AdFormat.RewardedVideo, AdUserResult.Error);
        }

        /// <summary>
        /// Called when a rewarded wait times out: reports a no-fill, refreshes watchability and
        /// ends the request as NotAvailable.
        /// </summary>
        private void OnVideoDismissOnFail(string errorMessage)
        {
            Log.Debug("Dismiss fail error: " + errorMessage);
            AdRequestResult?.Invoke(AdFormat.RewardedVideo, AdNetworkResult.NoFill);
            RewardedVideoWatchableStateChanged?.Invoke(IsRewardedVideoWatchable());
            AdFinished?.Invoke(AdFormat.RewardedVideo, AdUserResult.NotAvailable);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deferred until the network has initialized; a banner that isn't loaded yet is shown
        /// later by OnBannerLoaded because _showBannerOnLoad is set.
        /// </summary>
        public void StartBannerAd()
        {
            DoAfterInitialized(() =>
            {
                if (!IsBannerActive)
                {
                    Log.Error("Banners are DISABLED");
                    return;
                }

                // Not ready yet means the banner is shown on a later load instead of here.
                if (!IsBannerReady())
                {
                    Log.Error("Banner is NOT available yet!");
                    _showBannerOnLoad = true;
                    return;
                }

                if(!IsBannerCaching())
                {
                    Log.Debug("Show Banner");
                    ShowBanner();
                }
                else
                {
                    Log.Debug("Set ShowBannerOnLoad");
                    _showBannerOnLoad = true;
                }
            });
        }

        /// <summary>
        /// Records the wish in _showBannerOnLoad before the readiness check, so a banner that loads
        /// later follows the latest call.
        /// </summary>
        public void ToggleBannerVisibility(bool show)
        {
            Log.Debug("Toggle Banner: " + show);

            // Only showing is blocked for an inactive banner; hiding always goes through.
            if (!IsBannerActive && show)
            {
                Log.Warning("Banner is disabled");
                return;
            }
            
            // Set even when the banner isn't ready, so OnBannerLoaded later shows or hides it
            // accordingly.
            _showBannerOnLoad = show;
            if (!IsBannerReady())
            {
                Log.Debug("Banner is NOT available yet!");
                return;
            }

            if(show)
            {
                if(!IsBannerCaching())
                {
                    Log.Debug("Show Banner");
                    ShowBanner();
                }
                else
                {
                    Log.Debug("Waiting for banner ready");
                }
            }
            else
            {
                Log.Debug("Hide Banner!");
                HideBanner();
            }            
        }

        /// <summary>
        /// Returns true only when a ready interstitial was found and scheduled to show; a false
        /// return means nothing will be shown.
        /// </summary>
        public bool StartInterstitialAd()
        {
            if (!IsInterstitialActive)
            {
                Log.Error("Interstitials are DISABLED");
                return false;
            }

            // The attempt event fires when an ad is ready or still caching, so listeners hear
            // about attempts that then fail the readiness check below.
            if (IsInterstitialReady() || IsInterstitialCaching())
            {
                InterstitialStartAttempted?.Invoke();
            }

            if (!IsInterstitialReady())
            {
                Log.Error("Interstitial is NOT available yet!");
                return false;
            }

            // The unit is marked used and shown after the next fixed update, not within this call;
            // the method has already returned true by then.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                UseAdUnit(_interstitialAdUnit);
                AdNetwork.ShowInterstitial(_interstitialAdUnit);
            });

            return true;
        }

        /// <summary>
        /// Shows a ready video at once; if one is still caching, it waits up to
        /// _rewardedVideoWaitTimeout seconds; otherwise it reports NotAvailable immediately.
        /// </summary>
        public void StartRewardedVideo(string reason = "")
        {
            if (!IsRewardedVideoActive)
            {
                Log.Warning("Rewarded Video is disabled");
                return;
            }

            // A video that is caching is waited for, and the reason is stored so
            // RewardedVideoFinished carries it when that video closes.
            if (!IsRewardedVideoReady())
            {
                if(IsRewardedVideoCaching())
                {
                    _rewardedVideoReason = reason;
                    WaitForRewardedVideo();
                }

                else
                {
                    RewardedVideoWatchableStateChanged?.Invoke(IsRewardedVideoWatchable());
                    AdFinished?.Invoke(AdFormat.RewardedVideo, AdUserResult.NotAvailable);
                }
                
                Log.Debug("Rewarded Video is NOT available yet!");
                return;
            }
            
            // The unit leaves the ready list before the show call, so a second call right after
            // finds no ready video.
            _rewardedVideoReason = reason;
            UseAdUnit(_rewardedVideoAdUnit);
            AdNetwork.ShowRewardedVideo(_rewardedVideoAdUnit);
        }
        
        /// <summary>
        /// Starts a timeout and listens for the next rewarded load result; whichever comes first
        /// decides the outcome.
        /// </summary>
        private void WaitForRewardedVideo()
        {
            Log.Debug("Waiting for rewarded video to fill","");
            _isWaitingForRewardedVideo = true;
            StartedToWaitForRewardedVideo?.Invoke();
            // If no fill has cleared the flag within the timeout, the request ends as
            // NotAvailable; for example, a no-fill at 2 seconds leaves the flag set, so the
            // 5-second check still reports NotAvailable.
            CoroutineController.DoAfterGivenTime(_rewardedVideoWaitTimeout, () =>
            {
                if (_isWaitingForRewardedVideo)
                {
                    _isWaitingForRewardedVideo = false;
                    OnVideoDismissOnFail($"Rewarded Video Timeout with {_rewardedVideoWaitTimeout} seconds");
                }
            });
            // Subscribed once per wait; OnAdRequestResult removes it on the first rewarded result.
            AdRequestResult += OnAdRequestResult;
        }

        /// <summary>
        /// Ignores results for other formats, so banner or interstitial loads during the wait don't
        /// end it.
        /// </summary>
        private void OnAdRequestResult(AdFormat adFormat, AdNetworkResult adNetworkResult)
        {
            if (adFormat != AdFormat.RewardedVideo)
            {
                return;
            }
            // Unsubscribes on any rewarded result, fill or not, so only one result is handled per
            // wait.
            AdRequestResult -= OnAdRequestResult;
            
            // Only a fill shows the video; a no-fill or failure leaves the wait flag set for the
            // timeout to handle.
            if (adNetworkResult == AdNetworkResult.Fill)
            {
                Log.Debug("Rewarded result is fill.");
                _isWaitingForRewardedVideo = false;
                StoppedToWaitForRewardedVideo?.Invoke();
                Log.Debug("Showing rewarded video");
                UseAdUnit(_rewardedVideoAdUnit);
                AdNetwork.ShowRewardedVideo(_rewardedVideoAdUnit);
            }
        }

        /// <summary>
        /// Keeps IsBannerVisible, the network call and the visibility event in step; HideBanner
        /// mirrors it.
        /// </summary>
        private void ShowBanner()
        {
            IsBannerVisible = true;
            AdNetwork.ShowBanner(_bannerAdUnit);
            BannerVisibilityStateChanged?.Invoke(true);
        }

        private void HideBanner()
        {
            IsBannerVisible = false;
            AdNetwork.HideBanner(_bannerAdUnit);
            BannerVisibilityStateChanged?.Invoke(false);
        }
        
        #endregion

        #region Caching

        /// <summary>
        /// Runs until stopped, dequeuing at most one action per second and only while connected, so
        /// queued actions are held while offline.
        /// </summary>
        private IEnumerator CacheAdsCoroutine()
        {
            while (true)
            {
                if (_cacheQueue.Count > 0 && InternetConnectionController.HasConnection)
                {
                    _cacheQueue.Dequeue().Invoke();
                }

                // Realtime wait, so the drain pace is unaffected by Time.timeScale, including
                // while the game is paused with a zero scale.
                yield return new WaitForSecondsRealtime(1f);
            }
        }

        /// <summary>
        /// Seeds the queue in the order interstitial, rewarded, banner, so with a connection these
        /// requests go out roughly one second apart.
        /// </summary>
        private void CacheActiveAds()
        {
            if(IsInterstitialActive)
            {
                _cacheQueue.Enqueue(CacheInterstitial);
            }

            if(IsRewardedVideoActive)
            {
                _cacheQueue.Enqueue(() => CacheRewardedVideo());
            }

            if(IsBannerActive)
            {
                _cacheQueue.Enqueue(CacheBanner);
            }

            // Keeps the started coroutine so DisableAllAds can stop it; each call starts a new
            // drain loop.
            CoroutineController.StartCoroutine(_cacheCoroutine = CacheAdsCoroutine());
        }

        /// <summary>
        /// Skips disabled, already-ready or already-caching banners; otherwise it marks the unit as
        /// caching before requesting it so a repeated call is rejected.
        /// </summary>
        public void CacheBanner()
        {
            if (!IsBannerActive)
            {
                Log.Error("Banners are DISABLED");
                return;
            }

            if (IsBannerReady())
            {
                Log.Error("Banner is ALREADY cached");
                return;
            }

            if (IsBannerCaching())
            {
                Log.Error("Banner is ALREADY caching");
                return;
            }

            // Marked before the load call so a duplicate queued request that runs before the
            // callback sees it as caching and returns.
            MarkAdUnitAsCaching(_bannerAdUnit);
            Log.Info("Caching Banner");
            AdNetwork.LoadBanner(_bannerAdUnit);
        }

        private void RefreshBanner()
        {
            if (!IsBannerActive)
            {
                Log.Error("Banners are DISABLED");
                return;
            }

            string keyword = GenerateKeyword();
            Log.Debug("Refresh Banner with keyword: " + keyword);

            CoroutineController.DoAfterGivenTime(30, RefreshBanner);
        }

        /// <summary>
        /// Uses the same three guards as CacheBanner, so duplicate queued requests are rejected
        /// while one is already cached or caching.
        /// </summary>
        private void CacheInterstitial()
        {
            if(!IsInterstitialActive)
            {
                Log.Error("Interstitials are DISABLED");
                return;
            }

            if (IsInterstitialReady())
            {
                Log.Error("Interstitial is ALREADY cached!");
                return;
            }

            if(IsInterstitialCaching())
            {
                Log.Error("Interstitial is ALREADY caching");
                return;
            }

            MarkAdUnitAsCaching(_interstitialAdUnit);

            Log.Info("Caching interstitial");
            string keyword = GenerateKeyword();

            Log.Debug("Request Interstitial with keyword: " + keyword);
            AdNetwork.LoadInterstitial(_interstitialAdUnit);
        }

        /// <summary>
        /// The unit is marked caching at once but loaded only after requestAfter seconds, so during
        /// that delay it already counts as watchable while connected.
        /// </summary>
        public void CacheRewardedVideo(float requestAfter = 0)
        {
            if (!IsRewardedVideoActive)
            {
                Log.Error("Rewarded Videos are DISABLED");
                return;
            }

            if (IsRewardedVideoReady())
            {
                Log.Error("Rewarded video is ALREADY cached!");
                return;
            }

            if(IsRewardedVideoCaching())
            {
                Log.Error("Rewarded video is ALREADY caching");
                return;
            }

            // Marked before the watchable event fires, so listeners see the caching state
            // reflected in the value sent.
            MarkAdUnitAsCaching(_rewardedVideoAdUnit);

            Log.Info("Caching rewarded video. IsRewardedWatchable: " + IsRewardedVideoWatchable());
            RewardedVideoWatchableStateChanged?.Invoke(IsRewardedVideoWatchable());

            string keyword = GenerateKeyword();

            Log.Debug("Request rewarded with keyword: " + keyword, "");
            // A delay of 0 is the default for ordinary caches; the failure handler passes 5 to
            // space out retries.
            CoroutineController.DoAfterGivenTime(requestAfter, () => AdNetwork.LoadRewardedVideo(_rewardedVideoAdUnit));
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Runs the action now if already initialized, otherwise once when _initialized fires;
        /// deferred actions run in the order they were added.
        /// </summary>
        private void DoAfterInitialized(Action action)
        {
            if (_isInitialized)
            {
                action.Invoke(); 
                return;
            }

            // Declared before assignment so the lambda can refer to itself and unsubscribe after
            // its one run.
            Action eventHandler = null;
            eventHandler = () =>
            {                
                action.Invoke();
                _initialized -= eventHandler;
            };
            _initialized += eventHandler;
        }
        #endregion
        
        /// <summary>
        /// Serialized configuration holding three key strings.
        /// </summary>
        [Serializable]
        private class NetworkConfig
        {
            public string ApplovinKey;
            public string AdmobKeyIOS;
            public string AdmobKeyAndroid;
        }

        /// <summary>
        /// One platform and environment's key set; PopulateKeys copies its three keys into the
        /// per-format fields.
        /// </summary>
        [Serializable]
        private class AdUnit
        {
            public string BannerKey;
            public string InterstitialKey;
            public string RewardedKey;
        }

        /// <summary>
        /// Holds separate environment maps for iOS and Android; platforms other than Android read
        /// the iOS one.
        /// </summary>
        [Serializable]
        private class PlatformSettings
        {
            public Platforms IOS;
            public Platforms Android;
        }

        /// <summary>
        /// Keys of the Platforms map; _adEnvironment picks which one is used.
        /// </summary>
        [Serializable]
        private enum AdEnvironment
        {
            Test,
            Production
        }

        /// <summary>
        /// Keyed by bundle identifier as returned by Application.identifier.
        /// </summary>
        [Serializable]
        private class AdUnitKeys : SerializableDictionary<string, PlatformSettings> { }

        /// <summary>
        /// Maps each environment to the ad unit keys used in it.
        /// </summary>
        [Serializable]
        private class Platforms : SerializableDictionary<AdEnvironment, AdUnit> { }
    }
}
