// Stand-in for the Unity engine (UnityEngine.AI navigation): no navmesh; every path is the straight line; see README.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) =>
            NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
    }
}
