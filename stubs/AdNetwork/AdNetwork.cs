// Stand-in for the ad network behind RocAd (no vendor named): plain ad units answered on the frame loop.
using System;
using System.Collections.Generic;
using StandInSupport;
using UnityEngine;

namespace AdMediation
{
    public static class AdNetwork
    {
        private const int LoadFrames = 3;
        private const float AdSeconds = 0.5f;
        private const float BannerHeight = 150f;

        private enum UnitState
        {
            Loading,
            Ready,
            Showing
        }

        private static readonly Dictionary<string, UnitState> _units = new Dictionary<string, UnitState>();
        private static readonly List<Action> _heldUntilInitialized = new List<Action>();
        private static bool _initializing;

        public static event Action<string, float> BannerLoaded;
        public static event Action<string, string> BannerFailed;
        public static event Action<string> InterstitialLoaded;
        public static event Action<string, string> InterstitialFailed;
        public static event Action<string> InterstitialShown;
        public static event Action<string> InterstitialDismissed;
        public static event Action<string> RewardedVideoLoaded;
        public static event Action<string, string> RewardedVideoFailed;
        public static event Action<string> RewardedVideoShown;
        public static event Action<string, string, float> RewardedVideoReceivedReward;
        public static event Action<string> RewardedVideoClosed;
        public static event Action<string, string> RewardedVideoFailedToPlay;
#pragma warning disable CS0067 // no ad expires and no user clicks one here
        public static event Action<string> InterstitialExpired;
        public static event Action<string> RewardedVideoClicked;
        public static event Action<string> RewardedVideoExpired;
#pragma warning restore CS0067

        public static bool IsInitialized { get; private set; }

        public static bool IsBannerShown { get; private set; }

        static AdNetwork()
        {
            EngineHost.Resetting += () =>
            {
                _units.Clear();
                _heldUntilInitialized.Clear();
                _initializing = false;
                IsInitialized = false;
                IsBannerShown = false;
            };
        }

        public static void Initialize(Action onInitialized)
        {
            if (IsInitialized || _initializing)
            {
                StandInLoop.Post(() => onInitialized?.Invoke(), 0f, IsInitialized ? 1 : 2);
                return;
            }

            _initializing = true;
            StandInLoop.Post(() =>
            {
                IsInitialized = true;
                _initializing = false;
                Write("initialized");
                var held = _heldUntilInitialized.ToArray();
                _heldUntilInitialized.Clear();
                foreach (var load in held)
                {
                    load();
                }

                onInitialized?.Invoke();
            });
        }

        public static void LoadBanner(string adUnitId)
        {
            Load("banner", adUnitId, () =>
            {
                IsBannerShown = true;
                Write($"banner shown ({adUnitId})");
                BannerLoaded?.Invoke(adUnitId, BannerHeight);
            }, error => BannerFailed?.Invoke(adUnitId, error));
        }

        public static void ShowBanner(string adUnitId)
        {
            SetBanner(adUnitId, true);
        }

        public static void HideBanner(string adUnitId)
        {
            SetBanner(adUnitId, false);
        }

        public static void LoadInterstitial(string adUnitId)
        {
            Load("interstitial", adUnitId, () => InterstitialLoaded?.Invoke(adUnitId),
                error => InterstitialFailed?.Invoke(adUnitId, error));
        }

        public static void ShowInterstitial(string adUnitId)
        {
            if (!TakeReady("interstitial", adUnitId))
            {
                return;
            }

            StandInLoop.Post(() =>
            {
                InterstitialShown?.Invoke(adUnitId);
                StandInLoop.Post(() =>
                {
                    _units.Remove(adUnitId);
                    InterstitialDismissed?.Invoke(adUnitId);
                }, AdSeconds);
            });
        }

        public static void LoadRewardedVideo(string adUnitId)
        {
            Load("rewarded video", adUnitId, () => RewardedVideoLoaded?.Invoke(adUnitId),
                error => RewardedVideoFailed?.Invoke(adUnitId, error));
        }

        public static void ShowRewardedVideo(string adUnitId)
        {
            if (!TakeReady("rewarded video", adUnitId))
            {
                StandInLoop.Post(() => RewardedVideoFailedToPlay?.Invoke(adUnitId, "no rewarded video is ready"));
                return;
            }

            StandInLoop.Post(() =>
            {
                RewardedVideoShown?.Invoke(adUnitId);
                StandInLoop.Post(() =>
                {
                    RewardedVideoReceivedReward?.Invoke(adUnitId, "reward", 1f);
                    StandInLoop.Post(() =>
                    {
                        _units.Remove(adUnitId);
                        RewardedVideoClosed?.Invoke(adUnitId);
                    });
                }, AdSeconds);
            });
        }

        private static void Load(string kind, string adUnitId, Action loaded, Action<string> failed)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                Write($"{kind} load failed: ad unit id is empty");
                StandInLoop.Post(() => failed("ad unit id is empty"));
                return;
            }

            if (!IsInitialized)
            {
                _heldUntilInitialized.Add(() => Load(kind, adUnitId, loaded, failed));
                return;
            }

            if (_units.TryGetValue(adUnitId, out var state))
            {
                if (state == UnitState.Ready)
                {
                    StandInLoop.Post(loaded);
                }

                return;
            }

            _units[adUnitId] = UnitState.Loading;
            StandInLoop.Post(() =>
            {
                _units[adUnitId] = UnitState.Ready;
                Write($"{kind} loaded ({adUnitId})");
                loaded();
            }, 0f, LoadFrames);
        }

        private static bool TakeReady(string kind, string adUnitId)
        {
            if (adUnitId == null || !_units.TryGetValue(adUnitId, out var state) || state != UnitState.Ready)
            {
                Write($"{kind} show refused: {adUnitId} is not ready");
                return false;
            }

            _units[adUnitId] = UnitState.Showing;
            Write($"{kind} shown ({adUnitId})");
            return true;
        }

        private static void SetBanner(string adUnitId, bool shown)
        {
            if (IsBannerShown == shown)
            {
                return;
            }

            IsBannerShown = shown;
            Write($"banner {(shown ? "shown" : "hidden")} ({adUnitId})");
        }

        private static void Write(string message)
        {
            Console.Error.WriteLine("[AdNetwork] " + message);
        }
    }
}
