/*
 * Bootstraps the main scene as a singleton. On awake it parses score and level-power tables from
 * GameConfig into GameData, marks the game initialized, spawns the level prefab and subscribes to
 * level, level-up and game-over events. Other code defers work through DoAfterDataLoaded, which
 * waits until LoadScoreData sets the static IsInitialized flag. Unity pause, focus and quit
 * callbacks are re-raised as static events once the first frame is over. It also derives ball
 * power bounds from the level tables and decides when an interstitial ad or the special offer may
 * appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanRewards.Controllers;
using RocketCoroutine;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Assets.CalreTroPackages.RocketGm.Runtime;
using Assets.Game.Scripts.Enums;
using Assets.Game.Scripts.Models;
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.UI;
using Game.Scripts.UI.Slider;
using LeaderboardSystem.Game.Models;
using RalriNex.Packages.LevelSystem;
using RocketAd;
using Rocket.Controllers;
using RocketLog;
using RocketRateUs;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game.Scripts.Controllers
{
    public class GameController : SingletonBehaviour<GameController>
    {
        [SerializeField] private GameData _gameData;
        /// <summary>
        /// Toggled on and off by the space key in Update.
        /// </summary>
        [SerializeField] private GameObject _cursor;
        [SerializeField] private LevelBehaviour _levelPrefab;
        
        /// <summary>
        /// Shown by ToMainMenu and hidden by LoadLevel once the slider reports its page has opened.
        /// </summary>
        [SerializeField] private GameObject _loadingView;
        [SerializeField] private NewCarouselSlider _slider;
        
        public event Action Initialized;
        public static event Action<bool> PauseStateChanged;
        public static event Action<bool> FocusStateChanged;
        public static event Action ApplicationQuit;

        public GameData GameData => _gameData;
        public LevelBehaviour CurrentLevel { get; private set; }
        
        /// <summary>
        /// Returns the device's UTC clock; MultiplierController measures bonus timers against it.
        /// </summary>
        public DateTime ServerTimeNow => DateTime.UtcNow;

        /// <summary>
        /// True from OnAwake until the first fixed update has run; while set, pause and focus
        /// changes are only logged, not forwarded to listeners.
        /// </summary>
        private bool _firstFrame = false;
        /// <summary>
        /// Static and set once at the end of LoadScoreData; DoAfterDataLoaded waits on it, and
        /// nothing here resets it.
        /// </summary>
        public static bool IsInitialized;
        /// <summary>
        /// Captured before the deferred startup callback clears PlayerData.GameFirstOpen, so it
        /// stays true for the whole first session.
        /// </summary>
        public bool IsFirstSession; 
        public int PlayerId = 1;
        
        private RocLog Log = new("GameController", DebugLevels.Debug);

        protected override void OnAwake()
        {
            // Reports startup stage 1; stage 2 is reported at the end of OnAwake.
            ReportManager.ReportGameInit(1, "打开app", 0);
            Application.targetFrameRate = 120;
            Input.multiTouchEnabled = false;
            _firstFrame = true;

            PlayerId = 1;
            IsFirstSession = PlayerData.GameFirstOpen;

            CoroutineController.DoAfterFixedUpdate(() =>
            {
                _firstFrame = false;
                Log.Debug("First frame finished!");
            });

            //Set main menu page as the first one to go back
            Nav.Panel.ChangePanel("MainMenuPanel");
            // Must run before any DoAfterDataLoaded callback can fire, since it is what sets
            // IsInitialized.
            LoadScoreData();
            
            // These subscriptions are removed again in OnDestroy.
            LevelBehaviour.Instantiated += OnLevelInstantiated;
            LevelBehaviour.Destroyed += OnLevelDestroyed;
            PlayerData.PlayerLevelChanged += OnLevelUp;

            VibrationController.Initialize(PlayerData.Instance);
            RocAdController.Instance.StartBanner();
            BallSortingController.GameOver += OnGameOver;
            
            LoadLevel();
            // Deferred until LoadScoreData has set IsInitialized.
            DoAfterDataLoaded(() =>
            {
                IdfaController.TryToInitiateAuthorization();

                // Runs once per install: GameFirstOpen is cleared here, so the free undo, pop-one
                // and rainbow-ball counts are added in the first session only.
                if (GameController.Instance.IsFirstSession)
                {
                    PlayerData.GameFirstOpen = false;
                    PlayerData.UndoFreeUsages += Singleton<GameConfig>.Instance.FreeUndoCount;
                    PlayerData.PopOneFreeUsages += Singleton<GameConfig>.Instance.FreePopOneCount;
                    PlayerData.RainbowBallFreeUsages += Singleton<GameConfig>.Instance.FreeRainbowBallCount;
                }

                // dont show reward popups if leadboard isnt enabled
                if (Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    //Update rewards if they are lost too. Below function checks if there are any reward and shows popup.
                    PanRewardsController.NotifyRewards();
                }
            });
            ReportManager.ReportGameInit(2, "主界面", 0);
        }

        public void ToggleLoadingView(bool toggle)
        {
            _loadingView.SetActive(toggle);
        }

        private void Update()
        {
            // Keyboard.current is null when no keyboard is attached, so the cursor toggle is
            // skipped on such devices.
            if (Keyboard.current != null && Keyboard.current.spaceKey.wasPressedThisFrame)
            {
                _cursor.SetActive(!_cursor.activeSelf);
            }
        }

        private void OnDestroy()
        {
            LevelBehaviour.Instantiated -= OnLevelInstantiated;
            LevelBehaviour.Destroyed -= OnLevelDestroyed;
            PlayerData.PlayerLevelChanged -= OnLevelUp;
            BallSortingController.GameOver -= OnGameOver;
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
            Log.Debug("OnApplicationPause: " + pauseStatus);
            if (_firstFrame == false)
            {
                PauseStateChanged?.Invoke(pauseStatus);
            }
            else
            {
                Log.Debug("On first frame. Will not fire Pause event.");
            }
        }

        protected virtual void OnApplicationFocus(bool hasFocus)
        {
            Log.Debug("OnApplicationFocus: " + hasFocus);
            if (_firstFrame == false)
            {
                FocusStateChanged?.Invoke(hasFocus);
            }
            else
            {
                Log.Debug("On first frame. Will not fire Focus event.");
            }
        }

        protected virtual void OnApplicationQuit()
        {
            ApplicationQuit?.Invoke();
        }
        
        private void OnUpdateRequired()
        {
            Nav.Popup.Register("UpdateRequiredPopup", NavigationType.Queue);
        }

        private void OnLevelDestroyed()
        {
            CurrentLevel = null;
        }

        private void OnLevelInstantiated(LevelBaseBehaviour level)
        {
            // The as cast yields null when the instantiated level is not a LevelBehaviour.
            CurrentLevel = level as LevelBehaviour;
        }

        private void OnLevelUp(int level, int diff)
        {
        }

        private void OnGameOver()
        {
            // Clears per-session player data whenever the ball sorting game ends.
            PlayerData.ResetSession();
        }

        /// <summary>
        /// Each config value is a comma-separated list, e.g. "10,20,30" becomes [10,20,30]. A
        /// malformed entry makes Parse throw; the message is logged and GameData keeps its
        /// serialized values for that block. Split returns at least one entry, so an empty string
        /// ends in the catch.
        /// </summary>
        private void LoadScoreData()
        {
            List<ScientificFloat> newScores = new();
            try
            {
                long[] newScoresArray = Array.ConvertAll(
                    Singleton<GameConfig>.Instance.NewScores.ToString().Split(','), long.Parse);

                if (newScoresArray.Length != 0)
                {
                    GameData.Scores = newScoresArray;
                    for (int i = 0; i < newScoresArray.Length; i++)
                    {
                        // Scores and ScientificScores are filled from the same array, so they
                        // share length and order.
                        newScores.Add((ulong)newScoresArray[i]);
                    }

                    GameData.ScientificScores = newScores;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }

            // All three lists are parsed before any is assigned, so one bad value such as "3,x"
            // leaves min, max and hard levels all unchanged.
            try
            {
                string min = Singleton<GameConfig>.Instance.MinLevelRange.ToString();
                string max = Singleton<GameConfig>.Instance.MaxLevelRange.ToString();
                string hardLevels = Singleton<GameConfig>.Instance.HardLevels.ToString();
                
                int[] minLevelRange = Array.ConvertAll(min.Split(','), int.Parse);
                int[] maxLevelRange = Array.ConvertAll(max.Split(','), int.Parse);
                int[] hardLevelArray = Array.ConvertAll(hardLevels.Split(','), int.Parse);
                
                if (minLevelRange.Length != 0)
                {
                    GameData.MinLevelRange = minLevelRange;
                }
                
                if (maxLevelRange.Length != 0)
                {
                    GameData.MaxLevelRange = maxLevelRange;
                }
            
                if (hardLevelArray.Length != 0)
                {
                    GameData.HardLevels = hardLevelArray;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }

            Log.Info($"Player PowerUp Migration {PlayerData.PowerUpMigration}");

            // force people to use power manager
            if (PlayerPrefs.GetInt("EndlessMode", 0) == 0 && !GameController.Instance.IsFirstSession)
            {
                Log.Info("MigrationFromNonEndless has started");
                MigrationFromNonEndless();
            }

            // Initialized handlers run while IsInitialized is still false; DoAfterDataLoaded
            // callbacks fire only after the flag is set.
            Initialized?.Invoke();
            IsInitialized = true;
        }

        private void MigrationFromNonEndless()
        {
            PlayerData.HighScore = PlayerData.Score;
            PlayerPrefs.SetInt("EndlessMode", 1);

            Log.Info("MigrationFromNonEndless has ended");
        }

        public void DoAfterDataLoaded(Action callback)
        {
            CoroutineController.DoAfterCondition(() => { return IsInitialized; }, () => { callback?.Invoke();});
        }
        
        /// <summary>
        /// The two tables give per-level power for levels 1..N, where N is the shorter table. Past
        /// N, both bounds grow by BallPowerIncreaseAmount every BallPowerIncreaseInterval levels.
        /// PlayerLevel must be at least 1, because the tables are indexed by level minus one.
        /// </summary>
        public MinMaxPowerPair GetCurrentPowerBounds()
        {
            MinMaxPowerPair minMaxPower = new();
            int lastUnlockedLevel = PlayerData.PlayerLevel;
            var gameData = GameController.Instance.GameData;

            gameData.Load();

            bool currentLevelIsHardLevel = gameData.HardLevels.Contains(lastUnlockedLevel);
            // Convert.ToInt32 of the bool gives 1 or 0, so only hard levels add
            // HardLevelsBpIncreaseAmount, and it is added to the upper bound only.
            var hardLevelModifier = Convert.ToInt32(currentLevelIsHardLevel) *
                                    Singleton<GameConfig>.Instance.HardLevelsBpIncreaseAmount;
            
            int ballPowerUpperLimit = Mathf.Min(gameData.MinLevelRange.Length, gameData.MaxLevelRange.Length);
            
            // Get number of increases out of current level
            int numberOfIncreases = Mathf.FloorToInt((lastUnlockedLevel - ballPowerUpperLimit) /
                                                    Singleton<GameConfig>.Instance.BallPowerIncreaseInterval);
            
            if (lastUnlockedLevel <= ballPowerUpperLimit)
            {
                minMaxPower.minValue = gameData.MinLevelRange[lastUnlockedLevel - 1];
                // The upper bound is the table value plus one, plus any hard-level bonus.
                minMaxPower.maxValue = gameData.MaxLevelRange[lastUnlockedLevel - 1] + hardLevelModifier + 1;
            }
            else
            {
                // Example with N = 10, interval 5, amount 2 and level 27: increases = floor(17 /
                // 5) = 3. So min = MinLevelRange[9] + 6 and max = MaxLevelRange[9] + 6 + hard
                // bonus + 1.
                minMaxPower.minValue = gameData.MinLevelRange[ballPowerUpperLimit - 1] + Mathf.Max(0, numberOfIncreases) 
                    * Singleton<GameConfig>.Instance.BallPowerIncreaseAmount;
                
                minMaxPower.maxValue =
                    gameData.MaxLevelRange[ballPowerUpperLimit - 1] + Mathf.Max(0, numberOfIncreases) 
                                                                   * Singleton<GameConfig>.Instance.BallPowerIncreaseAmount 
                                                                   + hardLevelModifier + 1;
            }

            return minMaxPower;
        }

        /// <summary>
        /// Returns without showing anything while any queued popup is open or before the cooldown
        /// has elapsed. An after-merge call stretches the cooldown by
        /// InterstitialAfterMergeCooldown percent: a 60 s cooldown with a value of 50 needs 90 s.
        /// </summary>
        public void TryShowingInterstitial(bool afterMerge = false, string source = null)
        {
            var isRewardedShowing = Nav.Popup.IsQueueStackEmpty == false;
            if (isRewardedShowing) return;

            var isCooldownPassed = (DateTime.UtcNow - RocAdController.Instance.InterstitialLastShownAt).TotalSeconds >
                                   RocAdController.Instance.CurrentInterstitialCooldown *
                                   ((afterMerge ? Singleton<GameConfig>.Instance.InterstitialAfterMergeCooldown / 100f : 0) + 1);

            //If cooldown of merged interstitial is not passed or its closed this slot, prevent it.
            if (!isCooldownPassed) return;

            // When every offer condition holds and InterstitialCount is a multiple of
            // SpecialOfferPeriod, the special offer takes the ad's place. The count restarts at 1
            // and the timestamp is set, so the cooldown also applies after the offer.
            if (   Singleton<GameConfig>.Instance.ShopEnabled
                && Singleton<GameConfig>.Instance.SpecialOfferEnabled
                && PlayerData.SpecialOfferBought == false
                && RocAdController.Instance.IsForcedAdsActive
                && ShopController.Instance.TimerState == TimerState.Running
                && PlayerData.InterstitialCount % Singleton<GameConfig>.Instance.SpecialOfferPeriod == 0)
            {
                ShopController.Instance.OpenSpecialOfferPopup(true);
                PlayerData.InterstitialCount = 1;
                RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow;
                return;
            }

            // If we haven't open one before (this is the 1st interstitial), set the timer and no display.
            if (DateTime.MinValue == RocAdController.Instance.InterstitialLastShownAt)
            {
                // A MinValue timestamp always passes the cooldown check, so the first eligible
                // call only starts the clock and shows no ad.
                RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow;
                return;
            }
            
            if (MelravanSdkUtils.IsShowFullScreenAdAvailable())
            {
                // Count and timestamp change only when this callback runs, not when the ad is
                // merely requested.
                MelravanSdkUtils.ShowFullScreenAd((isJumpLink) =>
                {
                    PlayerData.InterstitialCount++;

                    ReportManager.ReportFullScreenAdShow("插屏广告");
                    
                    RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow;
                });
            }
            else
            {
                // With no full-screen ad available, a level-up source shows the rate-us prompt
                // instead; other sources do nothing.
                switch (source)
                {
                    case "LevelUp":
                        RocRateUsController.ShowRateUs();
                        break;
                }
            }
        }

        private void LoadLevel()
        {
            CurrentLevel = Instantiate(_levelPrefab);
            DoAfterDataLoaded(() =>
            {
                // Swiping is enabled only when both slide animation and the swipe slider are on,
                // and animations are turned off whenever UseSlideAnimation is off.
                _slider.enabled = Singleton<GameConfig>.Instance.UseSlideAnimation &&
                                  Singleton<GameConfig>.Instance.SwipeSliderEnabled;
                _slider.DisableAnimations = !Singleton<GameConfig>.Instance.UseSlideAnimation;

                CoroutineController.DoAfterCondition(() => _slider.PageOpenFinished,
                    () => { ToggleLoadingView(false); });
            });
        }

        public void FinishGameWithFailure()
        {
            Nav.Panel.ChangePanel("DefeatPanel");
        }

        public void ToMainMenu()
        {
            ToggleLoadingView(true);
            
            // CurrentLevel must be non-null here. Unity destroys the old level at the end of the
            // frame, so it briefly coexists with the new instance.
            Destroy(CurrentLevel.gameObject);
            LoadLevel();
            
            Nav.Panel.ChangePanel("MainMenuPanel");
        }
    }
}
