// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    // What Unity's player does around the scripts: the host (Play, tests) steps frames and feeds input here.
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        public const int ScreenWidth = 1080;
        public const int ScreenHeight = 1920;

        private static HashSet<string> _pendingKeys = new HashSet<string>();
        private static HashSet<string> _keysThisFrame = new HashSet<string>();

        public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");

        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Set once the game called Application.Quit (or the host called Quit); the host then stops.
        public static bool QuitRequested => Engine.QuitRequested;

        public static IEnumerable<GameObject> AllObjects => Engine.Objects.Where(g => !g._destroyed).ToArray();

        public static string PathOf(GameObject go) => Engine.PathOf(go);

        #region Frames

        // Raised at the start of every frame, after time advanced and before Start/FixedUpdate/Update (for stand-ins).
        internal static event Action FrameStarted;

        // Raised at the start of Reset(), before the objects are destroyed (for stand-ins).
        internal static event Action Resetting;

        public static void Step()
        {
            _keysThisFrame = _pendingKeys;
            _pendingKeys = new HashSet<string>();
            Engine.Step(() => FrameStarted?.Invoke());
        }

        // Builds a scene: components added inside build get Awake/OnEnable only when build returns (serialized
        // fields set first, as Unity loads a scene), for every active object in creation order.
        public static void LoadScene(Action build) => Engine.LoadScene(build);

        public static void Run(float seconds, bool realtime)
        {
            var frames = (int)Math.Round(seconds / FrameTime);
            var clock = Stopwatch.StartNew();
            for (var i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
                if (realtime)
                {
                    var ahead = (i + 1) * FrameTime * 1000.0 - clock.Elapsed.TotalMilliseconds;
                    if (ahead > 1)
                    {
                        Thread.Sleep((int)ahead);
                    }
                }
            }
        }

        public static void Reset()
        {
            Resetting?.Invoke();
            Engine.Reset();
            FrameStarted = null;
            _pendingKeys.Clear();
            _keysThisFrame.Clear();
            PointerPosition = Vector2.zero;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        #endregion

        #region Application events

        public static void Pause(bool paused) => Engine.SendToAll("OnApplicationPause", paused);

        public static void Focus(bool focused) => Engine.SendToAll("OnApplicationFocus", focused);

        public static void Quit() => Engine.Quit();

        // As the editor's Scene view: sends OnDrawGizmos to every active behaviour and returns what Gizmos drew.
        public static List<string> DrawGizmos()
        {
            Gizmos.Pass = new List<string>();
            try
            {
                Engine.SendToAll("OnDrawGizmos");
                return Gizmos.Pass;
            }
            finally
            {
                Gizmos.Pass = null;
            }
        }

        #endregion

        #region Input

        public static Vector2 PointerPosition { get; private set; }

        // Raised with true on press and false on release.
        public static event Action<bool> PointerChanged;

        public static void PointerPress(Vector2 position)
        {
            PointerPosition = position;
            PointerChanged?.Invoke(true);
        }

        public static void PointerMove(Vector2 position) => PointerPosition = position;

        public static void PointerRelease()
        {
            PointerChanged?.Invoke(false);
        }

        // The key counts as pressed during the next frame only.
        public static void PressKey(string key) => _pendingKeys.Add(key);

        public static bool IsKeyPressedThisFrame(string key) => _keysThisFrame.Contains(key);

        #endregion
    }
}
