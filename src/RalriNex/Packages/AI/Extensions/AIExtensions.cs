/*
 * NavMesh distance helpers: one measures a path by summing its corner-to-corner segments, and one
 * tests whether a walkable route to a destination is shorter than a limit.
 */
using UnityEngine.AI;
using UnityEngine;

namespace RalriNex.Packages.AI.Extensions
{
    public static class AIExtensions
    {
        /// <summary>
        /// The caller passes the path by ref so one NavMeshPath can be reused. It is cleared,
        /// recomputed for the area mask and holds the route afterwards. Returns false when no path
        /// can be calculated, and the distance test is strict.
        /// </summary>
        public static bool InDistance(this Vector3 position, Vector3 destination, ref NavMeshPath path, int passableMask, float distance)
        {
            path.ClearCorners();
            if (!NavMesh.CalculatePath(position, destination, passableMask, path))
                return false;
            return path.Length() < distance;
        }

        public static float Length(this NavMeshPath path)
        {
            float length = 0.0f;
            // Invalid paths, or paths with fewer than two corners, measure 0, while partial paths
            // are measured up to their last corner. Example: corners (0,0,0), (3,0,0) and (3,4,0)
            // give 3 + 4 = 7.
            if (path.status != NavMeshPathStatus.PathInvalid && path.corners.Length > 1)
            {
                for (int i = 1; i < path.corners.Length; ++i)
                {
                    length += Vector3.Distance(path.corners[i - 1], path.corners[i]);
                }
            }
            return length;
        }
    } 
} 
