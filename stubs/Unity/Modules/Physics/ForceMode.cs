// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }
}
