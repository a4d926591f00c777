// Stand-in for the Unity engine (UnityEngine.AI navigation): no navmesh; every path is the straight line; see README.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }
}
