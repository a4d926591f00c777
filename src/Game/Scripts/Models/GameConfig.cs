/*
 * Holds tunable game settings on a Singleton<GameConfig> subclass, mostly as public fields with
 * inline defaults that any caller can read or overwrite at runtime. Two balloon timings are
 * properties instead: each returns a caller-assigned override once set and otherwise falls back to
 * a private default. Several settings are stored as comma-separated number strings; this class
 * only holds them, and any parsing happens where they are read.
 */
using Game.Scripts.Services;


namespace Game.Scripts.Models
{
    public class GameConfig : Singleton<GameConfig>
    {
        /// <summary>
        /// Public fields below are plain mutable values: a change made by any caller is seen by
        /// every later reader of the same instance.
        /// </summary>
        public bool CameraIn3D = false;


        /// <summary>
        /// Null until something assigns BaloonSpawnInterval; that null state is what routes the
        /// getter to _remoteBaloonSpawnInterval.
        /// </summary>
        private float? _baloonSpawnInterval;
        /// <summary>
        /// The setter takes a plain float, so once any value is written the override stays set and
        /// the private default is never read again; before that, reads return 60.
        /// </summary>
        public float BaloonSpawnInterval
        {
            set => _baloonSpawnInterval = value;
            get => !_baloonSpawnInterval.HasValue ? _remoteBaloonSpawnInterval : _baloonSpawnInterval.Value;
        }

        
        private float? _baloonMovementDuration;
        /// <summary>
        /// Same override-or-default scheme as BaloonSpawnInterval, falling back to
        /// _remoteBaloonMovementDuration, which is 30 until overridden.
        /// </summary>
        public float BaloonMovementDuration
        {
            set => _baloonMovementDuration = value;
            get => !_baloonMovementDuration.HasValue ? _remoteBaloonMovementDuration : _baloonMovementDuration.Value;
        }
        
        
        public bool JokerEnabled = true;
        public bool AutoShuffleEnabled = false;
 
        
        public bool AutomaticSpecialOfferPopupEnabled = false;
        
        public int WinValue = 41;
        public int MaxBallCountForDefeat = 20;
        
        public int FreeUndoCount = 1;
        public int FreePopOneCount = 1;
        public int FreeRainbowBallCount = 1;
        
        
        public bool AdAfterPopupEnabled = true;
        public int ComboCountForRewardPopupActive = 4;
        
        /// <summary>
        /// Comma-separated integer list held as text; nothing here validates or parses it, so a
        /// malformed entry only surfaces wherever the string is split.
        /// </summary>
        public string Scores = "0,503,1271,2400,4500,8500,14000,20000,26000,34000,45000,65000,86383,115955,128439,189060,214141,249729,391597,412776,440000,472000,505000,536546,550450,585000,625000,680000,740000,790000,850000,910000,980000,1050000,1100000,1186191,1219323,1233815,1292538,1370000,1490000,1600000,1700000,1820000,1940000,2075000,2172167,2250000,2313514,2370082,2427150,2499965,2574964,2652213,2731779,2813732,2898144,2985088,3074641,3166880,3261886,3359743,3460535,3564351,3671282,3781420,3894863,4011709,4132060,4256022,4383703,4515214,4650670,4790190,4933896,5081913,5234370,5391401,5553143,5719737,5948526,6186467,6433926,6691283,6958934,7237291,7526783,7827854,8140968,8466607,8805271,9157482,9523781,9904732,10300921,10712958,11141476,11587135,12050620,12532645,13033951,13555309,14097521,14661422,15247879,15857794,16492106,17151790,17837862,18551376,19293431,20065168,20867775,21702486,22570585,23473408,24412344,25388838,26404392,27460568,28833596,30275276,31789040,33378492,35047417,36799788,38639777,40571766,42600354,44730372,46966891,49315236,51780998,54370048,57088550,59942978,62940127,66087133,69391490,72861065,76504118,80329324,84345790,88563080,92991234,97640796,102522836,107648978,113031427,118682998,124617148,130848005,137390405,144259925,151472921,159046567,166998895,175348840,184116282,193322096,202988201,213137611,223794492,234984217,246733428,259070099,272023604,285624784,299906023,314901324,346391456,381030602,419133662,461047028,507151731,557866904,613653594,675018953,742520848,816772933,898450226,988295249,1087124774,1195837251,1315420976,1446963074,1591659381,1750825319,1925907851,2118498636,2330348500,2563383350,2819721685,3101693854,3411863239,3753049563,4128354519,4541189971,4995308968,5494839865";
        /// <summary>
        /// A second comma-separated integer list in the same text form as Scores, with far fewer
        /// entries.
        /// </summary>
        public string NewScores = "0,106,212,311,433,541,669,814,949,1075,1194,1360,1490,1630,1801,1956,2070,2279,2420,2573,2722,2909,3049,3219,3356,3592,3729,3902,4055,4226,4360,4621,4765,4894,5104,5294,5545,5680,5846,6018,6227,6411,6599,6781,7068,7276,7460,7666,7834,8018,8193";
        public int ScoreMultiplier = 1;
        public float ScoreThresholdMultiplier = 1.02f;
        public int LevelThresholdForLevelCalculation = 50;
        public int MaxStarParticleCount = 50;
        
        
        
        /// <summary>
        /// MinLevelRange and MaxLevelRange each hold 50 entries, and at every position the Max
        /// entry is at least the Min entry, the first pair being 1 and 3.
        /// </summary>
        public string MinLevelRange = "1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,2,2,2,2,2,2,2,2,2,2,3,3,3,3,3,3,3,3,3,3,3,4,4,4,4,4,4,4,4,4,4";
        public string MaxLevelRange = "3,3,4,5,6,7,8,9,10,10,10,10,11,11,11,11,11,11,11,12,12,12,12,12,12,12,12,12,12,13,13,13,13,13,13,13,13,13,13,13,14,14,14,14,14,14,14,14,14,14";
        /// <summary>
        /// Another comma-separated integer list kept as text, like the level ranges.
        /// </summary>
        public string HardLevels = "7,8,14,15,21,22,28,29";
        
        public int BallPowerIncreaseInterval = 12;
        public int BallPowerIncreaseAmount = 1;
        public int HardLevelsBpIncreaseAmount = 2;
        
        public int ShuffleCheckStartLevel = 5;
        public int BallAmountForShuffleCheck = 20;

        public int LevelAmountBetweenShuffleChecks = 3;

        public int ShuffleBonusMultiplierTime = 30;
        public int BalloonBonusMultiplierTime = 5;
        public int ComboBonusMultiplierTime = 30;
        
        public float BonusArrowMoveTime = 0.8f;
        public int BonusRainbowBallRewardAmount = 2;
        
        public int BallPairsCountToShuffle = 2;



        public bool BalloonEnabled = true;
        
        /// <summary>
        /// Private fallback for BaloonSpawnInterval; this class assigns it only in this
        /// initializer, so it acts as the fixed default.
        /// </summary>
        private float _remoteBaloonSpawnInterval = 60f;
        public float BalloonClaimSpawnDelay = 300f;
        
        /// <summary>
        /// Private fallback for BaloonMovementDuration, likewise assigned only here.
        /// </summary>
        private float _remoteBaloonMovementDuration = 30f;


        public bool InterstitialAfterMergeEnabled = true;
        public float InterstitialAfterMergeCooldown = 100f;
        

        public int AutoShuffleLevelAmount = 10;
        public int AutoShuffleAmountOfBallsToShuffle = 2;
        
        
        public bool SwipeSliderEnabled = true;
        public bool UseSlideAnimation = true;

        public bool ShopEnabled = true;
        public bool SpecialOfferEnabled = true;

        public int SpecialOfferDuration = 48;
        public float SpecialOfferCooldown = 60f;


        public int RainbowBallPurchaseAmount = 1;
        public int RainbowBallPrice = 100;
        
        public int BombBallPurchaseAmount = 2;
        public int BombBallPrice = 100;
        
        public int UndoPurchaseAmount = 3;
        public int UndoPurchasePrice = 100;
        
        

        public int HourlyRewardDuration = 7200;
        public int HourlyRewardAmount = 30;
        public bool HourlyRewardEnabled = true;

        
        public float InitialCoinAmount = 80;

        public int SpecialOfferPeriod = 7;
    }
}
