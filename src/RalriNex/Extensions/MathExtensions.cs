/*
 * Vector and matrix helpers: the meeting point of two infinite 3D lines, clamped entry-by-entry
 * blending of matrices, and inch–centimetre conversion.
 */
using UnityEngine;

namespace RalriNex.Extensions
{
    public static class MathExtensions
    {
        /// <summary>
        /// The lines meet only when they are coplanar (d·(d1×d2) near 0) and not parallel (|d1×d2|²
        /// &gt; 0.0001). These thresholds are absolute, so they depend on the direction lengths.
        /// Example: origin1 (0,0,0) with direction (1,0,0) and origin2 (2,-1,0) with direction
        /// (0,1,0) give d×d2 = (0,0,2), d1×d2 = (0,0,1), dm = 2 and the point (2,0,0).
        /// </summary>
        public static bool TryGetIntersectionPoint(Vector3 origin1, Vector3 direction1, Vector3 origin2, Vector3 direction2, out Vector3 intersectionPoint)
        {
            var d = origin2 - origin1;
            var d1xd2 = Vector3.Cross(direction1, direction2);
            var d2xd = Vector3.Cross(d, direction2);

            if (Mathf.Abs(Vector3.Dot(d, d1xd2)) < 0.0001f && d1xd2.sqrMagnitude > 0.0001f)
            {
                // dm counts steps of direction1 from origin1 and can be negative, since the lines
                // run without bound both ways.
                var dm = Vector3.Dot(d2xd, d1xd2) / d1xd2.sqrMagnitude;
                intersectionPoint = origin1 + direction1 * dm;
                return true;
            }

            intersectionPoint = Vector3.zero;
            return false;
        }

        public static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float t)
        {
            // Each of the 16 entries is lerped separately, so rotation parts blend linearly and
            // need not stay orthonormal.
            t = Mathf.Clamp(t, 0f, 1f);
            var result = new Matrix4x4();
            result.SetRow(0, Vector4.Lerp(from.GetRow(0), to.GetRow(0), t));
            result.SetRow(1, Vector4.Lerp(from.GetRow(1), to.GetRow(1), t));
            result.SetRow(2, Vector4.Lerp(from.GetRow(2), to.GetRow(2), t));
            result.SetRow(3, Vector4.Lerp(from.GetRow(3), to.GetRow(3), t));
            return result;
        }

        public static float InchesToCM(this float value)
        {
            // There are 2.54 cm per inch.
            return value * 2.54f;
        }

        public static float CMToInches(this float value)
        {
            return value / 2.54f;
        }
    }
}
