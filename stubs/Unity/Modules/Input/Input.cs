// Stand-in for the Unity engine (UnityEngine legacy Input): the host's pointer; see README.
namespace UnityEngine
{
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition => EngineHost.PointerPosition;
    }
}
