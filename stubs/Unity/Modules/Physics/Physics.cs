// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        // Answers against the colliders of active objects (boxes are tested exactly).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                if (collider.Intersect(ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }
}
