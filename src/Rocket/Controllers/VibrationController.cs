/*
 * Sends vibration and haptic feedback on Android, gated by the IVibrationData.Vibration setting.
 * Intensity-based calls use either Unity's Handheld.Vibrate or a view haptic through
 * performHapticFeedback. Timed and waveform calls use the system vibrator: on API 26 and higher
 * with a VibrationEffect built by a static factory, and below that through the legacy vibrate
 * overloads. Java handles are looked up lazily and most are cached in static fields. Initialize
 * must run first, because the gated methods read Data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rocket.Controllers
{
    /// <summary>
    /// This Controller sends both Android native and Unity native feedbacks
    /// </summary>
    public static class VibrationController
    {
        #region Hand Held Methods
        /// <summary>
        /// The minimum threshold to send hand held vibration of the current platform.
        /// </summary>
        public static VibrationIntensity HandHeldVibrationThreshold => VibrationIntensity.None;
        
        /// <summary>
        /// Initialize the vibration controller to have access to app data.
        /// </summary>
        /// <param name="data"></param>
        public static void Initialize(IVibrationData data)
        {
            // Vibrate and the Send helpers read Data.Vibration, so calling them before this throws
            // NullReferenceException.
            Data = data;
        }
        #endregion

        #region Native Android Methods
        #region Field

        private static readonly RocketLog.RocLog _log = new RocketLog.RocLog(nameof(VibrationController), RocketLog.DebugLevels.Info);

        /// <summary>
        /// Raw Android HapticFeedbackConstants values passed to performHapticFeedback: Soft and
        /// Normal share 0, and Hard uses 1. Default and None are handled before the lookup.
        /// </summary>
        private static Dictionary<VibrationIntensity, int> _androidFeedbackKey = new Dictionary<VibrationIntensity, int>
        {
            {VibrationIntensity.Soft,0},
            {VibrationIntensity.Normal, 0},
            {VibrationIntensity.Hard,1},
        };

        public static AndroidJavaClass _vibrationEffectClass;
        private static AndroidJavaObject _unityCurrentActivity;
        private static AndroidJavaObject _unityPlayer;
        private static int? _hapticFeedbackConstantsKey;
        private static AndroidJavaObject _vibratorService;
        private static IVibrationData Data { get; set; }
        
        private static int SDKVersion
        {
            get
            {
                // Queries Build.VERSION.SDK_INT on every access and disposes the Java class handle
                // afterwards.
                using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
                    return version.GetStatic<int>("SDK_INT");
            }
        }
        /// <summary>
        /// API level 26 is where android.os.VibrationEffect and amplitude control appear.
        /// </summary>
        private static bool OreoOrHigher => SDKVersion >= 26;
        /// <summary>
        /// The &amp;&amp; skips the hasAmplitudeControl call below API 26.
        /// </summary>
        public static bool HasAmplituideControl => OreoOrHigher && VibratorService.Call<bool>("hasAmplitudeControl");
        public static bool HasVibrator => VibratorService.Call<bool>("hasVibrator");
        #endregion

        #region Getters
        /// <summary>
        /// Cached after the first non-null lookup. Below API 26 it stays null, so SendVibration
        /// must only run on 26 or higher.
        /// </summary>
        public static AndroidJavaClass VibrationEffectClass => _vibrationEffectClass ?? (_vibrationEffectClass = OreoOrHigher ? new AndroidJavaClass("android.os.VibrationEffect") : null);
        /// <summary>
        /// 127 is about half of the 255 maximum amplitude. -1 marks older platforms, which take no
        /// amplitude.
        /// </summary>
        public static int DefaultAmplitude => OreoOrHigher ? 127 : -1;
        private static AndroidJavaObject UnityCurrentActivity => _unityCurrentActivity ?? (_unityCurrentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        private static AndroidJavaObject UnityPlayer => _unityPlayer ?? UnityCurrentActivity.Get<AndroidJavaObject>("mUnityPlayer");
        private static int HapticFeedbackConstantsKey => (int)(_hapticFeedbackConstantsKey ?? (_hapticFeedbackConstantsKey = new AndroidJavaClass("android.view.HapticFeedbackConstants").GetStatic<int>("VIRTUAL_KEY")));
        /// <summary>
        /// Fetched once from the activity by the "vibrator" service name and reused for every later
        /// call.
        /// </summary>
        private static AndroidJavaObject VibratorService => _vibratorService ?? (_vibratorService = UnityCurrentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator"));
        #endregion

        #region Class Methods

        /// <summary>
        /// Checks the setting first; None sends nothing. Default uses Unity's Handheld.Vibrate;
        /// every other intensity becomes a view haptic through the mapping above.
        /// </summary>
        public static void Vibrate(VibrationIntensity vibrationIntensity = VibrationIntensity.Default)
        {
            if (!Data.Vibration || vibrationIntensity == VibrationIntensity.None)
                return;

            if (vibrationIntensity == VibrationIntensity.Default)
            {
                _log.Debug($"Vibrated Default. Intensity: {vibrationIntensity.ToString()}");
                Handheld.Vibrate();
            }
            else
                Feedback(_androidFeedbackKey[vibrationIntensity]);
        }
        
       

        /// <param name="key">
        /// KEYBOARD_TAP = 3;
        /// </param>
        public static void Feedback(int key)
        {
            // The boolean result is discarded, and the setting check is left to Vibrate.
            UnityPlayer.Call<bool>("performHapticFeedback", key);
        }
        
        /// <summary>
        /// Creates a vibration with firm amplitude for target amount of milliseconds
        /// </summary>
        public static void VibrateOneShot(long milliseconds, int amplitude = -1)
        {
            // An amplitude of -1 selects DefaultAmplitude on API 26 and higher. Older devices get
            // a plain timed vibration without amplitude.
            if (OreoOrHigher)
                SendVibration("createOneShot", milliseconds, amplitude == -1 ? DefaultAmplitude : amplitude);
            else
                SendOldVibration(milliseconds);
        }

        /// <summary>
        /// Define a waveform that vibrates during successive time intervals
        /// Generates the expected vibrations without an amplitude control
        /// </summary>
        /// <param name="timings">Timings in MS</param>
        /// <param name="repeat">
        /// 0 to repeat until cancelled.
        /// -1 to not repeat.
        /// </param>
        public static void VibrateWaveform(long[] timings, int repeat)
        {
            if (OreoOrHigher)
                SendVibration("createWaveform", timings, repeat);
            else
                SendOldVibration(timings, repeat);
        }

        /// <summary>
        /// Define a waveform that vibrates during successive time intervals
        /// Generates the expected vibrations with an amplitude control
        /// </summary>
        /// <param name="timings">Timings in MS</param>
        /// <param name="amplitudes">Array that defines the amplitudes at each time interval.
        /// Should maintain the same length as timings. 0 -255 range for amplitudes</param>
        /// <param name="repeat">
        /// 0 to repeat until cancelled.
        /// -1 to not repeat.
        /// </param>
        public static void VibrateWaveform(long[] timings, int[] amplitudes, int repeat)
        {
            // Below API 26 the amplitudes are dropped, and only the timings and the repeat index
            // are sent.
            if (OreoOrHigher)
                SendVibration("createWaveform", timings, amplitudes, repeat);
            else
                SendOldVibration(timings, repeat);
        }

        /// <summary>
        /// args become the arguments of the static VibrationEffect factory named by function, for
        /// example createOneShot(long, int). The resulting effect is passed to vibrate.
        /// </summary>
        private static void SendVibration(string function, params object[] args)
        {
            if (!Data.Vibration)
                return;

            var vibrationEffect = VibrationEffectClass.CallStatic<AndroidJavaObject>(function, args);
            VibratorService.Call("vibrate", vibrationEffect);
        }

        /// <summary>
        /// Legacy vibrate overloads for devices below API 26, gated by the same setting.
        /// </summary>
        private static void SendOldVibration(long milliseconds)
        {
            if(!Data.Vibration)
                return;
            
            VibratorService.Call("vibrate", milliseconds);
        }

        private static void SendOldVibration(long[] pattern, int repeat)
        {
            if (!Data.Vibration)
                return;
            
            VibratorService.Call("vibrate", pattern, repeat);
        }

        /// <summary>
        /// Turns the vibration off
        /// </summary>
        public static void Cancel()
        {
            // Stops any running vibration, including repeating waveforms, and does not check the
            // setting.
            VibratorService.Call("cancel");
        }
        #endregion
        #endregion
    }
}
