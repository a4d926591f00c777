// Stand-in for the Unity engine (UnityEngine.AI navigation): no navmesh; every path is the straight line; see README.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public void ClearCorners()
        {
            corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }
    }
}
