// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine
{
    // Game time advances only when the host steps a frame (EngineHost.Step).
    public static class Time
    {
        internal static double _time;
        internal static double _unscaledTime;
        internal static double _fixedTime;
        internal static float _deltaTime;
        internal static float _unscaledDeltaTime;
        internal static int _frameCount;
        internal static bool _inFixedUpdate;
        private static float _timeScale = 1f;
        private static float _fixedDeltaTime = EngineHost.FrameTime;

        public static float time => (float)(_inFixedUpdate ? _fixedTime : _time);
        public static float deltaTime => _inFixedUpdate ? _fixedDeltaTime : _deltaTime;
        public static float unscaledTime => (float)_unscaledTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        public static int frameCount => _frameCount;

        // Read from the host-stepped unscaled clock, so a test that steps frames quickly sees the same values.
        public static float realtimeSinceStartup => (float)_unscaledTime;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = value < 0f ? 0f : value;
        }

        public static float fixedDeltaTime
        {
            get => _fixedDeltaTime;
            set => _fixedDeltaTime = value > 0.0001f ? value : 0.0001f;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = _fixedTime = 0;
            _deltaTime = _unscaledDeltaTime = 0f;
            _frameCount = 0;
            _inFixedUpdate = false;
            _timeScale = 1f;
            _fixedDeltaTime = EngineHost.FrameTime;
        }
    }
}
