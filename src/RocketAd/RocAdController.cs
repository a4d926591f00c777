/*
 * Wraps a RocAd component on the same GameObject and adds two things: a wait between interstitials
 * and a persisted, time-limited switch-off of forced ads. It also re-raises RocAd's events as
 * static events. Start sets the first cooldown. It then either initializes ads or, if a stored
 * switch-off is still running, schedules their return. NextInterstitialDate is the shared gate:
 * StartInterstitial checks it, and only a finished interstitial moves it forward. Player state
 * lives in PlayerPrefs: a first-session marker, an ads-active flag, a shown-interstitial count and
 * the switch-off end as an invariant-culture date string.
 */
using System;
using System.Globalization;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RocketAd.Models;
using RocketCoroutine;
using RocketUtils;
using RocketUtils.Models;
using UnityEngine;

namespace RocketAd
{
    public class RocAdController : SingletonBehaviour<RocAdController>
    {
        private RocAd _rocAd;
        /// <summary>
        /// Seconds between interstitials, applied at startup after the first session and after
        /// every finished interstitial.
        /// </summary>
        [SerializeField] protected int InterstitialCooldown = 50;
        /// <summary>
        /// Longer startup wait, used only on the very first launch, when the first-session key is
        /// not yet stored.
        /// </summary>
        [SerializeField] protected int InterstitialCooldownForFirstSession = 100;
        /// <summary>
        /// UTC instant before which StartInterstitial returns OnCooldown; only Start and
        /// OnAdFinished set it.
        /// </summary>
        protected DateTime NextInterstitialDate;
        protected RocketLog.RocLog Log = new RocketLog.RocLog(nameof(RocAdController), RocketLog.DebugLevels.Debug);
        /// <summary>
        /// PlayerPrefs keys; for the first-session key only its presence counts, and the stored 0
        /// is never read.
        /// </summary>
        private readonly string _isFirstSessionKey = "gmAdIsFirstTime";
        private readonly string _isAdsActiveKey = "gmIsAdsActive";
        private readonly string _shownInterstitialCountKey = "gmShownInterstitialCount";
        private readonly string _adsDisabledUntilDateKey = "gmAdsDisabledUntil";
        private bool _isFirstSession;
        private int _initialInterstitialCooldown;

        /// <summary>
        /// MinValue means no switch-off was ever stored, or the stored text failed to parse.
        /// </summary>
        public DateTime AdsDisabledUntilDate { get; private set; } = DateTime.MinValue;
        public DateTime InterstitialLastShownAt = DateTime.MinValue;
        /// <summary>
        /// Stays -1 until Start runs; afterwards it holds the cooldown in seconds that was last
        /// applied.
        /// </summary>
        [HideInInspector] public int CurrentInterstitialCooldown = -1;

        public bool IsBannerReady => RocAd.IsBannerReady();
        public bool IsInterstitialReady => RocAd.IsInterstitialReady();
        public bool IsRewardedVideoReady => RocAd.IsRewardedVideoReady();

        public bool IsBannerCaching => RocAd.IsBannerCaching();
        public bool IsInterstitialCaching => RocAd.IsInterstitialCaching();
        public bool IsRewardedVideoCaching => RocAd.IsRewardedVideoCaching();

        /// <summary>
        /// True only while online and the rewarded video is either loaded or still loading, so a
        /// caller can offer it before it is ready.
        /// </summary>
        public bool IsRewardedVideoWatchable => InternetConnectionController.HasConnection &&
                                                (IsRewardedVideoReady || IsRewardedVideoCaching);

        public bool IsBannerVisible => RocAd.IsBannerVisible;

        /// <summary>
        /// Holds one of the StartInterstitialResult constants from the latest StartInterstitial
        /// call; null before the first call.
        /// </summary>
        public string LastStartInterstitialResult { get; protected set; }
        

        public bool IsForcedAdsActive
        {
            // The stored flag defaults to 1 when never written, so ads count as active unless
            // switched off, and a switch-off date still in the future overrides it.
            get { return PlayerPrefs.GetInt(_isAdsActiveKey, 1) == 1 && AdsDisabledUntilDate <= DateTime.UtcNow; }
            internal set
            {
                RemoveAds(!value, !value, false);
                PlayerPrefs.SetInt(_isAdsActiveKey, value ? 1 : 0);
            }
        }

        public int ShownInterstitialCount
        {
            // Persisted counter that OnAdFinished raises once per finished interstitial.
            get => PlayerPrefs.GetInt(_shownInterstitialCountKey, 0);
            set => PlayerPrefs.SetInt(_shownInterstitialCountKey, value);
        }


        /// <summary>
        /// Looked up lazily and cached, so the RocAd must sit on this GameObject; OnAwake is the
        /// first caller.
        /// </summary>
        protected RocAd RocAd
        {
            get
            {
                if (_rocAd == null) _rocAd = GetComponent<RocAd>();

                return _rocAd;
            }
        }

        

        public bool IsInterstitialInCooldown => NextInterstitialDate > DateTime.UtcNow;
        /// <summary>
        /// Negative once the cooldown has passed.
        /// </summary>
        public double RemainingInterstitialCooldown => (NextInterstitialDate - DateTime.UtcNow).TotalSeconds;

        /// <summary>
        /// Static, so listeners need no instance reference but must unsubscribe themselves; most
        /// are plain relays of the matching RocAd event.
        /// </summary>
        public static event Action InterstitialCantBeWatched;
        public static event Action<AdFormat, AdNetworkResult> AdRequestResult;
        public static event Action<AdFormat> AdStarted;
        public static event Action<AdFormat, AdUserResult> AdFinished;
        public static event Action<string, AdUserResult> RewardedVideoFinished;
        public static event Action<bool> BannerVisibilityStateChanged;
        public static event Action<bool> RewardedVideoWatchableStateChanged;
        public static event Action InterstitialStartAttempted;
        public static event Action StartedToWaitForRewardedVideo;
        public static event Action StoppedToWaitForRewardedVideo;
        public static event Action DisableForcedAdTimerFinished;

        /// <summary>
        /// Subscribes each relay handler; OnDestroy removes the same set, so both lists must change
        /// together.
        /// </summary>
        protected override void OnAwake()
        {
            RocAd.AdRequestResult += OnAdRequestResult;
            RocAd.AdStarted += OnAdStarted;
            RocAd.AdFinished += OnAdFinished;
            RocAd.RewardedVideoFinished += OnRewardedVideoFinished;
            RocAd.BannerVisibilityStateChanged += OnBannerVisibilityStateChanged;
            RocAd.RewardedVideoWatchableStateChanged += OnRewardedVideoWatchableStateChanged;
            RocAd.InterstitialStartAttempted += OnInterstitialStartAttempted;
            RocAd.StartedToWaitForRewardedVideo += OnStartedToWaitForRewardedVideo;
            RocAd.StoppedToWaitForRewardedVideo += OnStoppedToWaitForRewardedVideo;
        }

        protected virtual void Start()
        {
            // Keeps this object and its RocAd subscriptions alive across scene loads.
            DontDestroyOnLoad(gameObject);

            Log.Debug("RocAdController Start");

            // The marker key exists after any earlier launch, so only the first launch counts as a
            // first session.
            _isFirstSession = !PlayerPrefs.HasKey(_isFirstSessionKey);
            if (_isFirstSession) PlayerPrefs.SetInt(_isFirstSessionKey, 0);

            // With the defaults, a first launch at time T blocks interstitials until T+100 s, and
            // later launches until T+50 s.
            _initialInterstitialCooldown =
                _isFirstSession ? InterstitialCooldownForFirstSession : InterstitialCooldown;
            CurrentInterstitialCooldown = _initialInterstitialCooldown;
            NextInterstitialDate = DateTime.UtcNow.AddSeconds(_initialInterstitialCooldown);
            Log.Debug(
                $"InterstitialInitialCooldown: {_initialInterstitialCooldown}, NextInterstitialDate: {NextInterstitialDate.ToString("G", CultureInfo.InvariantCulture)}", nameof(Start));


            // Restores the switch-off end written by DisableForcedAdsFor; unreadable text leaves
            // MinValue, which counts as no switch-off.
            if (PlayerPrefs.HasKey(_adsDisabledUntilDateKey))
            {
                if (DateTime.TryParse(PlayerPrefs.GetString(_adsDisabledUntilDateKey),
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
                {
                    AdsDisabledUntilDate = time;
                }
            }

            // A switch-off that is still running skips InitializeAds; the timer turns ads back on
            // when it ends.
            if (AdsDisabledUntilDate > DateTime.UtcNow)
            {
                StartEnableAdTimer();
            }
            else
            {
                InitializeAds();
            }
        }

        protected virtual void OnDestroy()
        {
            RocAd.AdRequestResult -= OnAdRequestResult;
            RocAd.AdStarted -= OnAdStarted;
            RocAd.AdFinished -= OnAdFinished;
            RocAd.RewardedVideoFinished -= OnRewardedVideoFinished;
            RocAd.BannerVisibilityStateChanged -= OnBannerVisibilityStateChanged;
            RocAd.RewardedVideoWatchableStateChanged -= OnRewardedVideoWatchableStateChanged;
            RocAd.InterstitialStartAttempted -= OnInterstitialStartAttempted;
            RocAd.StartedToWaitForRewardedVideo -= OnStartedToWaitForRewardedVideo;
            RocAd.StoppedToWaitForRewardedVideo -= OnStoppedToWaitForRewardedVideo;
        }

        /// <summary>
        /// Both arguments read IsForcedAdsActive, so banner and interstitial follow the stored flag
        /// and the switch-off date.
        /// </summary>
        protected virtual void InitializeAds() =>
            RocAd.ToggleAds(IsForcedAdsActive, IsForcedAdsActive, true);

        public virtual void StartBanner()
        {
            Log.Debug("Starting Banner", nameof(StartBanner));

            RocAd.StartBannerAd();
        }

        public virtual string StartInterstitial()
        {
            #region currentcheck

            // Checked before RocAd is asked, so a call during cooldown never reaches the ad
            // network.
            if (IsInterstitialInCooldown)
            {
                Log.Warning(
                    $"Interstitial can't be watched now. Wait {RemainingInterstitialCooldown} seconds.", nameof(StartInterstitial));
                InterstitialCantBeWatched?.Invoke();
                LastStartInterstitialResult = StartInterstitialResult.OnCooldown;
                return LastStartInterstitialResult;
            }

            #endregion

            // The cooldown is not restarted here; only a finished interstitial in OnAdFinished
            // moves NextInterstitialDate.
            var isShowAd = RocAd.StartInterstitialAd();

            if (!isShowAd)
            {
                LastStartInterstitialResult = StartInterstitialResult.AdFailed;
                return LastStartInterstitialResult;
            }

            Log.Info(
                $"Interstitial can be watched now: {NextInterstitialDate.ToString("G", CultureInfo.InvariantCulture)}", nameof(StartInterstitial));
            LastStartInterstitialResult = StartInterstitialResult.AdStarted;
            return LastStartInterstitialResult;
        }

        public virtual void StartRewarded(string reason = "")
        {
            Log.Info($"Starting rewarded video with reason: {reason}", "StartAd");
            RocAd.StartRewardedVideo(reason);
        }

        private void OnAdFinished(AdFormat format, AdUserResult result)
        {
            // Only a finished interstitial restarts the cooldown, always with InterstitialCooldown
            // and never the first-session value; other formats and results are only re-raised.
            if (format == AdFormat.Interstitial && result == AdUserResult.Watched)
            {
                CurrentInterstitialCooldown = InterstitialCooldown;
                InterstitialLastShownAt = DateTime.UtcNow;
                NextInterstitialDate = DateTime.UtcNow.AddSeconds(InterstitialCooldown);
                ShownInterstitialCount++;

                Log.Info(
                    $"Next time interstitial will be watched: {NextInterstitialDate.ToString("G", CultureInfo.InvariantCulture)}",
                    "AdFinished");
            }

            AdFinished?.Invoke(format, result);
        }

        private void OnInterstitialStartAttempted() => InterstitialStartAttempted?.Invoke();

        private void OnRewardedVideoWatchableStateChanged(bool watchableState) =>
            RewardedVideoWatchableStateChanged?.Invoke(watchableState);

        private void OnBannerVisibilityStateChanged(bool visibility) =>
            BannerVisibilityStateChanged?.Invoke(visibility);

        private void OnRewardedVideoFinished(string reason, AdUserResult adUserResult) =>
            RewardedVideoFinished?.Invoke(reason, adUserResult);

        private void OnAdStarted(AdFormat adFormat) => AdStarted?.Invoke(adFormat);

        private void OnAdRequestResult(AdFormat adFormat, AdNetworkResult adNetworkResult) =>
            AdRequestResult?.Invoke(adFormat, adNetworkResult);

        private void OnStartedToWaitForRewardedVideo() =>
            StartedToWaitForRewardedVideo?.Invoke();


        private void OnStoppedToWaitForRewardedVideo() =>
            StoppedToWaitForRewardedVideo?.Invoke();


        public void ToggleBannerVisibility(bool toggle)
        {
            if (RocAd == null) return;

            Log.Warning($"Toggle Banner: {toggle}", nameof(ToggleBannerVisibility));
            // The banner is shown only when a connection exists, while hiding always goes through.
            RocAd.ToggleBannerVisibility(toggle && InternetConnectionController.HasConnection);
        }

        public void DisableForcedAdsFor(int minutes)
        {
            // Zero or negative minutes change nothing.
            if (minutes <= 0) return;

            var disabledTime = DateTime.UtcNow;
            // Extends a running switch-off instead of restarting it: with ten minutes left, a call
            // with 30 ends it 40 minutes from now, while an expired one counts from now.
            if (AdsDisabledUntilDate > DateTime.UtcNow)
            {
                disabledTime = AdsDisabledUntilDate;
            }

            disabledTime = disabledTime.AddMinutes(minutes);
            // Stored in invariant culture so Start can parse it back on any device locale; this
            // general format drops fractions of a second.
            PlayerPrefs.SetString(_adsDisabledUntilDateKey, disabledTime.ToString(CultureInfo.InvariantCulture));
            Log.Debug($"Disable adds until: {disabledTime.ToString(CultureInfo.InvariantCulture)}");
            AdsDisabledUntilDate = disabledTime;
            ToggleBannerVisibility(false);
            StartEnableAdTimer();
        }

        private void StartEnableAdTimer()
        {
            // MinValue means there is nothing to wait for.
            if (AdsDisabledUntilDate == DateTime.MinValue) return;
            
            Log.Debug($"Enable After:" + (float)AdsDisabledUntilDate.Subtract(DateTime.UtcNow).TotalSeconds, nameof(StartEnableAdTimer));
            // Ads go off at once; the callback re-reads IsForcedAdsActive after the remaining
            // seconds.
            RocAd.ToggleAds(false, false, true);    
            // Every call schedules its own callback; one left from before an extension finds the
            // new date still ahead, keeps ads off and still raises DisableForcedAdTimerFinished.
            CoroutineController.DoAfterGivenTime((float)AdsDisabledUntilDate.Subtract(DateTime.UtcNow).TotalSeconds,
                () =>
                {
                    Log.Debug("Try to enable ads. IsAdsActive: " + IsForcedAdsActive);
                    RocAd.ToggleAds(IsForcedAdsActive, IsForcedAdsActive, true);
                    DisableForcedAdTimerFinished?.Invoke();
                });
        }

        public void DisableAllAds() => RocAd.DisableAllAds();

        /// <summary>
        /// Passes the three flags through to RocAd.RemoveAds unchanged.
        /// </summary>
        public void RemoveAds(bool shouldRemoveBanner, bool shouldRemoveInterstitial, bool shouldRemoveRewarded)
        {
            RocAd.RemoveAds(shouldRemoveBanner, shouldRemoveInterstitial, shouldRemoveRewarded);
        }
    }
}
