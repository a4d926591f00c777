// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
}
