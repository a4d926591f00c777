/*
 * Keeps the player's progress and settings in Unity PlayerPrefs as static properties, and most of
 * them also raise events when they change. Many properties keep a cached backing field: the first
 * get reads the stored value or a default, and each set updates the cache and writes it back. The
 * properties without a cache read PlayerPrefs on every access. ScientificFloat values, the ball
 * list and ProfileData are stored as JsonUtility strings. ResetSession clears the per-session
 * values, and the singleton Instance gives VibrationController an IVibrationData.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.Enums;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Fentator.FloatingPoint;
using Rocket.Controllers;
using UnityEngine;

namespace Game.Scripts.Models
{
    public class PlayerData: IVibrationData
    {
        /// <summary>
        /// Null until the first get, so PlayerPrefs is read once per process and later reads use
        /// the cache.
        /// </summary>
        private static bool? _isTutorial;
        public static bool IsTutorial
        {
            get
            {
                if (_isTutorial == null)
                {
                    // A missing key counts as 1, so a fresh install starts in the tutorial.
                    _isTutorial = PlayerPrefs.GetInt("IsTutorial", 1) == 1;
                }

                return (bool) _isTutorial;
            }
            set
            {
                _isTutorial = value;
                PlayerPrefs.SetInt("IsTutorial", value ? 1 : 0);
            }
        }

        /// <summary>
        /// Lazy cache of the stored level; the setter keeps the cache and PlayerPrefs in step.
        /// </summary>
        private static int? _playerLevel;
        /// <summary>
        /// Handlers receive the new level and the change from the old one.
        /// </summary>
        public static event Action<int, int> PlayerLevelChanged;
        public static int PlayerLevel
        {
            get
            {
                if (_playerLevel == null)
                {
                    _playerLevel = PlayerPrefs.GetInt("PlayerLevel", 1);
                }
                return (int)_playerLevel;
            }
            set
            {
                // On the first set the cache can still be null, so the comparison is false and
                // execution continues; the next line then loads the stored level through the
                // getter.
                if (_playerLevel == value)
                {
                    return;
                }

                // The difference is taken before the cache is overwritten, so it uses the old
                // level. Going from level 3 to 5 raises the event with (5, 2).
                var levelDif = value - PlayerLevel;
                _playerLevel = value;
                // The event fires before the write to PlayerPrefs, but handlers that read
                // PlayerLevel already get the new cached value.
                PlayerLevelChanged?.Invoke(value, levelDif);
                PlayerPrefs.SetInt("PlayerLevel",(int)_playerLevel);
            }
        }

        private static int? _playerSessionLevel;
       
        /// <summary>
        /// Unlike PlayerLevel, this raises no event, and ResetSession sets it back to 1.
        /// </summary>
        public static int PlayerSessionLevel
        {
            get
            {
                if (_playerSessionLevel == null)
                {
                    _playerSessionLevel = PlayerPrefs.GetInt("PlayerSessionLevel", 1);
                }
                return (int)_playerSessionLevel;
            }
            set
            {
                if (_playerSessionLevel == value)
                {
                    return;
                }

                _playerSessionLevel = value;
                PlayerPrefs.SetInt("PlayerSessionLevel",(int)_playerSessionLevel);
            }
        }

        private static ScientificFloat _score;
        public static event Action<ScientificFloat> ScoreChanged;
        public static ScientificFloat Score
        {
            get
            {
                if (_score == null)
                {
                    // With no stored string, the default is ScientificFloat.Zero serialized and
                    // then parsed again.
                    _score = JsonUtility.FromJson<ScientificFloat>(PlayerPrefs.GetString("Score", JsonUtility.ToJson(ScientificFloat.Zero)));
                }
                return _score;
            }
            set
            {
                // Any early return here also skips the save and the ScoreChanged event, whatever
                // equality ScientificFloat defines.
                if (_score == value)
                {
                    return;
                }
                _score = value;
                PlayerPrefs.SetString("Score", JsonUtility.ToJson(_score));
                ScoreChanged?.Invoke(value);
            }
        }


        private static int? _coinAmount;
        /// <summary>
        /// The parameter is nullable, but the setter only invokes it after storing a value, so
        /// handlers get a filled value.
        /// </summary>
        public static event Action<int?> CoinAmountChanged;
        public static  int CoinAmount
        {
            get
            {
                if (_coinAmount == null)
                {
                    // A first-time player starts with the configured initial amount, cast to int.
                    _coinAmount = PlayerPrefs.GetInt("CoinAmount", (int)Singleton<GameConfig>.Instance.InitialCoinAmount);
                }
                
                return (int)_coinAmount;
            }
            set
            {
                if (_coinAmount == value)
                {
                    return;
                }
                _coinAmount = value;
                PlayerPrefs.SetInt("CoinAmount", (int)_coinAmount);
                CoinAmountChanged?.Invoke(_coinAmount);
            }
        }

        private static ScientificFloat _highScore;
        public static event Action<ScientificFloat> HighScoreChanged;
        public static ScientificFloat HighScore
        {
            get
            {
                if (_highScore == null)
                {
                    _highScore = JsonUtility.FromJson<ScientificFloat>(PlayerPrefs.GetString("HighScore", JsonUtility.ToJson(ScientificFloat.Zero)));
                }
                
                return _highScore;
            }
            set
            {
                
                if (_highScore == value)
                {
                    return;
                }
                
                _highScore = value;
                PlayerPrefs.SetString("HighScore",JsonUtility.ToJson(_highScore));
                HighScoreChanged?.Invoke(_highScore);
            }
        }

        /// <summary>
        /// Wrapper type: JsonUtility needs a serializable object, not a bare list, at the top
        /// level.
        /// </summary>
        [Serializable]
        public class BallStates
        {
            public List<int> BallNumbers;
        }

        private static List<int> _balls;
        /// <summary>
        /// Only the setter persists. Changing the returned list in place changes the cache, but
        /// nothing is written until the list is assigned back.
        /// </summary>
        public static List<int> Balls
        {
            get
            {
                if (_balls == null)
                {
                    _balls = JsonUtility.FromJson<BallStates>(PlayerPrefs.GetString("Balls", JsonUtility.ToJson(new BallStates()))).BallNumbers;
                }
                
                return _balls;
            }
            set
            {
                _balls = value;
                // The wrapper holds the same list instance as the cache.
                var ballStates = new BallStates()
                {
                    BallNumbers = _balls
                };
                var ballString = JsonUtility.ToJson(ballStates);
                PlayerPrefs.SetString("Balls",ballString);
            }
        }

        /// <summary>
        /// Not cached: every get and set goes straight to PlayerPrefs.
        /// </summary>
        public static int LastThrowingBall
        {
            get { return  PlayerPrefs.GetInt("LastThrowingBall", 1); }
            set { PlayerPrefs.SetInt("LastThrowingBall", value); }
        }

        public static EBallType LastThrowingBallType
        {
            get { return (EBallType)PlayerPrefs.GetInt("LastThrowingBallType", 0); }
            set { PlayerPrefs.SetInt("LastThrowingBallType", (int) value); }
        }
        
        /// <summary>
        /// A missing key gives the Rank value for 0.
        /// </summary>
        public static Rank Rank
        {
            get { return (Rank)PlayerPrefs.GetInt("PlayerRank", 0); }
            set { PlayerPrefs.SetInt("PlayerRank", (int) value); }
        }

        private static ScientificFloat _sessionScore;
        public static event Action<ScientificFloat> SessionScoreUpdated;
        public static ScientificFloat SessionScore
        {
            get
            {
                if (_sessionScore == null)
                {
                    _sessionScore = JsonUtility.FromJson<ScientificFloat>(PlayerPrefs.GetString("SessionScore", JsonUtility.ToJson(ScientificFloat.Zero)));
                }

                return _sessionScore;
            }
            set
            {
                // As with Score, an unchanged value causes no write and raises no
                // SessionScoreUpdated.
                if (_sessionScore == value)
                {
                    return;
                }

                _sessionScore = value;
                PlayerPrefs.SetString("SessionScore",JsonUtility.ToJson(_sessionScore));
                SessionScoreUpdated?.Invoke(_sessionScore);
            }

        }
        
        private static int? _currentMultiplier;
        public static event Action<int> CurrentMultiplierChanged;
        /// <summary>
        /// Missing key defaults to 1. ResetSession leaves this value as it is.
        /// </summary>
        public static int CurrentMultiplier
        {
            get
            {
                if (_currentMultiplier == null)
                {
                    _currentMultiplier = PlayerPrefs.GetInt("CurrentMultiplier", 1);
                }

                return (int)_currentMultiplier;
            }
            set
            {
                if (value == _currentMultiplier)
                {
                    return;
                }
                
                _currentMultiplier = value;
                PlayerPrefs.SetInt("CurrentMultiplier",(int)_currentMultiplier);
                CurrentMultiplierChanged?.Invoke((int)_currentMultiplier);
            }
        }

        public static event Action SessionReset;

        /// <summary>
        /// Order: the session level and score go first (the score setter may raise
        /// SessionScoreUpdated). Then the stored ball list is deleted and its cache cleared, so the
        /// next read of Balls parses the default wrapper. The last thrown ball is then set to -1
        /// and Normal. SessionReset fires last, so its handlers see every reset value.
        /// </summary>
        public static void ResetSession()
        {
            PlayerSessionLevel = 1;
            // The integer 0 becomes a ScientificFloat through that type's conversion.
            SessionScore = 0;
            PlayerPrefs.DeleteKey("Balls");
            _balls = null;
            LastThrowingBall = -1;
            LastThrowingBallType = EBallType.Normal;
            SessionReset?.Invoke();
        }

        /// <summary>
        /// Here 0 means "not loaded", not null. If 0 is ever stored, the getter goes back to
        /// PlayerPrefs on every read.
        /// </summary>
        private static int _nextShuffleCheckLevel;
        public static int  NextShuffleCheckLevel
        {
            get
            {
                if (_nextShuffleCheckLevel == 0)
                {
                    // Missing key falls back to the configured ShuffleCheckStartLevel.
                    _nextShuffleCheckLevel = PlayerPrefs.GetInt("NextShuffleCheckLevel", Singleton<GameConfig>.Instance.ShuffleCheckStartLevel);
                }

                return _nextShuffleCheckLevel;
            }
            set
            {
                _nextShuffleCheckLevel = value;
                PlayerPrefs.SetInt("NextShuffleCheckLevel",_nextShuffleCheckLevel);
            }
        }

        /// <summary>
        /// Each read can move the stored checkpoint forward by at most one AutoShuffleLevelAmount
        /// step.
        /// </summary>
        public static int NextAutoShuffleCheck
        {
            get
            {
                var next =PlayerPrefs.GetInt("NextAutoShuffleCheck", Singleton<GameConfig>.Instance.AutoShuffleLevelAmount); 
                // Example with an amount of 10: the stored checkpoint defaults to 10. At level 25,
                // 25 > 10 + 10, so 20 is saved and returned. At level 20 the test fails and 10 is
                // returned. A much higher level needs several reads to catch up.
                if (PlayerLevel > next + Singleton<GameConfig>.Instance.AutoShuffleLevelAmount)
                {
                    next += Singleton<GameConfig>.Instance.AutoShuffleLevelAmount;
                    NextAutoShuffleCheck  = next;
                    return next;
                }

                return next;
            }
            set { PlayerPrefs.SetInt("NextAutoShuffleCheck",value); }
        }
        
        public static string BonusEndTime
        {
            get { return PlayerPrefs.GetString("BonusEndTime", ""); }
            set { PlayerPrefs.SetString("BonusEndTime",value); }
        }
        
        public static string SpecialOfferEndTime
        {
            get { return PlayerPrefs.GetString("SpecialOfferEndTime", ""); }
            set { PlayerPrefs.SetString("SpecialOfferEndTime",value); }
        }
        
        private static ProfileData _profileData;
        public static ProfileData ProfileData
        {
            get
            {
                if (_profileData == null)
                {
                    _profileData = JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("ProfileData", JsonUtility.ToJson(new ProfileData())));
                }

                return _profileData;
            }

            set
            {
                _profileData = value;
                PlayerPrefs.SetString("ProfileData", JsonUtility.ToJson(_profileData));
            }
        }
       
        /// <summary>
        /// This is the only instance member, and it satisfies IVibrationData; the value itself is
        /// read from PlayerPrefs on each get.
        /// </summary>
        public bool Vibration
        {
            get => PlayerPrefs.GetInt("Vibration", 1) == 1;
            set
            {
                PlayerPrefs.SetInt("Vibration",value? 1 : 0);
                // After the flag is saved, VibrationController is initialized again with the
                // shared instance.
                VibrationController.Initialize(Instance);
            }
        }
      
        /// <summary>
        /// A plain static field that is not persisted, so it starts at 1 each time the process
        /// starts.
        /// </summary>
        public static int InterstitialCount = 1;
        public static event Action UndoUsageCountChanged;
        /// <summary>
        /// Each set raises UndoUsageCountChanged, even when the value is unchanged.
        /// </summary>
        public static int UndoFreeUsages
        {
            get => PlayerPrefs.GetInt("UndoFreeUsages", 0);
            set
            {
                PlayerPrefs.SetInt("UndoFreeUsages", value);
                UndoUsageCountChanged?.Invoke();
            }
        }

        public static event Action PopOneUsageCountChanged;
        public static int PopOneFreeUsages
        {
            get => PlayerPrefs.GetInt("PopOneFreeUsages", 0);
            set
            {
                PlayerPrefs.SetInt("PopOneFreeUsages", value);
                PopOneUsageCountChanged?.Invoke();
            }
        }
        public static event Action RainbowBallUsageCountChanged;
        public static int RainbowBallFreeUsages
        {
            get => PlayerPrefs.GetInt("RainbowBallFreeUsages", 0);
            set
            {
                PlayerPrefs.SetInt("RainbowBallFreeUsages", value);
                RainbowBallUsageCountChanged?.Invoke();
            }
        }
        
        public static bool PlayerMigrated
        {
            get => PlayerPrefs.GetInt("PlayerMigrated", 0) == 1;
            set =>  PlayerPrefs.SetInt("PlayerMigrated", value ? 1 : 0);
        }
        
        public static bool GameFirstOpen
        {
            get => PlayerPrefs.GetInt("GameFirstOpen", 1) == 1;
            set => PlayerPrefs.SetInt("GameFirstOpen", value ? 1 : 0);
        }

        public static bool AbTestForEndlessModeUpdated
        {
            get => PlayerPrefs.GetInt("AbTestForEndlessModeUpdated", 0) == 1;
            set => PlayerPrefs.SetInt("AbTestForEndlessModeUpdated", value ? 1 : 0);
        }
        
        /// <summary>
        /// Missing key falls back to GameConfig's SpecialOfferCooldown.
        /// </summary>
        public static float SpecialOfferCooldown
        {
            get => PlayerPrefs.GetFloat("SpecialOfferCooldown", Singleton<GameConfig>.Instance.SpecialOfferCooldown);
            set => PlayerPrefs.SetFloat("SpecialOfferCooldown", value);
        }
        
        //migrates the old usage counts of power ups into free usage counts
        public static bool PowerUpMigration
        {
            // Every path returns true and writes the flag, so reading this property has side
            // effects. It needs GameController.Instance to exist when the flag is not yet set.
            get
            {
                var powerUpMigration= PlayerPrefs.GetInt("PowerUpMigration", 0) == 1;
                
                
                //if there is already migration done
                if (powerUpMigration)
                {
                    // The flag is written again even though it is already set.
                    PowerUpMigration = powerUpMigration;
                    return powerUpMigration;
                }

                //if this is the player's first session there is nothing to migrate
                if (!GameController.Instance.IsFirstSession)
                {
                    if (!powerUpMigration)
                    {
                        // Free uses are the configured free count minus the stored old usage
                        // count, floored at 0. With FreePopOneCount 3, 1 old use gives 2 free and
                        // 5 old uses give 0. Each of these three assignments raises its own
                        // usage-changed event.
                        PopOneFreeUsages = Mathf.Max(0, Singleton<GameConfig>.Instance.FreePopOneCount -
                                                 PlayerPrefs.GetInt("PopOneUsageCount", 0));
                        RainbowBallFreeUsages = Mathf.Max(0, Singleton<GameConfig>.Instance.FreeRainbowBallCount -
                                                      PlayerPrefs.GetInt("RainbowBallUsageCount", 0));
                        UndoFreeUsages = Mathf.Max(0, Singleton<GameConfig>.Instance.FreeUndoCount -
                                               PlayerPrefs.GetInt("UndoUsageCount", 0));
                        powerUpMigration = true;
                    }

                    PowerUpMigration = powerUpMigration;
                    return powerUpMigration;
                }

                // In a first session no counts are granted; the migration is only marked as done.
                powerUpMigration = true;
                PowerUpMigration = powerUpMigration;
                return powerUpMigration;
            }
            
            set
            {
                PlayerPrefs.SetInt("PowerUpMigration", value ? 1 : 0);
                
            }
        }
        
        public static string BalloonBonusEndTime
        {
             get => PlayerPrefs.GetString("balloonBonusEndTime");
             set => PlayerPrefs.SetString("balloonBonusEndTime", value);
        }
        
        public static bool SpecialOfferBought
        {
            get => PlayerPrefs.GetInt("SpecialOfferBought", 0) == 1;
            set => PlayerPrefs.SetInt("SpecialOfferBought", value ? 1 : 0);
        }
        
        /// <summary>
        /// Lazily created on first access to Instance; the public constructor still lets other
        /// instances be made.
        /// </summary>
        private static PlayerData _instance;
        public static PlayerData Instance
        {
            get
            {
                return _instance ?? (_instance = new PlayerData());
            }
        }

        public PlayerData()
        {
            
        }
    }
}
