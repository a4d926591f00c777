// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }
}
