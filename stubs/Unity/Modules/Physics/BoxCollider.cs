// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Reports world bounds from the eight rotated and scaled corners, and answers ray tests with a
    /// slab test in local space. Unlike Unity, the box has no center offset and always sits on its
    /// transform's origin.
    /// </summary>
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _size = Vector3.one;

        public Vector3 size
        {
            get => _size;
            set => _size = value;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 extents = _size * 0.5f;
                Vector3 min = transform.TransformPoint(-extents), max = min;
                for (int i = 1; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -extents.x : extents.x, (i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z);
                    Vector3 world = transform.TransformPoint(corner);
                    min = Vector3.Min(min, world);
                    max = Vector3.Max(max, world);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // Slab test in the box's local space, so rotation and scale are honoured.
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            Vector3 half = _size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < -half[i] || origin[i] > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / direction[i];
                float t2 = (half[i] - origin[i]) / direction[i];
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                near = Math.Max(near, t1);
                far = Math.Min(far, t2);
            }
            if (near > far || far < 0f)
                return false;
            float t = Math.Max(near, 0f);
            Vector3 point = ray.origin + ray.direction * t;
            float distance = Vector3.Distance(ray.origin, point);
            if (distance > maxDistance)
                return false;
            hit = new RaycastHit { point = point, distance = distance };
            return true;
        }
    }
}
