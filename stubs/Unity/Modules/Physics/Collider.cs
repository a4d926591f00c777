// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
namespace UnityEngine
{
    public class Collider : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            return false;
        }
    }
}
