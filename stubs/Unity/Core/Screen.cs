// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;

        public static int height => EngineHost.ScreenHeight;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }
}
