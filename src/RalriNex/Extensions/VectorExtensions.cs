/*
 * Static extension helpers for Vector3, Vector2, point arrays and lists, and Bounds. They cover
 * component-wise products, the index of the nearest point, stepping back from a target along a
 * line, averages, horizontal distances, path length and debug drawing, random points, rounding,
 * and rotation about a pivot. The only shared state is one cached NavMeshPath used by
 * AgentPointTo, so each call overwrites the corners left by the previous one. The random helpers
 * all draw from UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace RalriNex.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Created lazily on the first AgentPointTo call and reused after that, so no new path
        /// object is allocated per call. Its corners always reflect whichever CalculatePath ran
        /// last.
        /// </summary>
        private static NavMeshPath _path;

        /// <summary>
        /// Component-wise product, not a dot or cross product: (1,2,3) times (2,0,-1) gives
        /// (2,0,-3).
        /// </summary>
        public static Vector3 Multiply(this Vector3 vec1, Vector3 vec2)
        {
            return new Vector3(vec1.x * vec2.x, vec1.y * vec2.y, vec1.z * vec2.z);
        }

        /// <summary>
        /// Linear scan that returns the index of the point nearest to position, or -1 for an empty
        /// list. Only a strictly smaller distance replaces the current best, so ties keep the
        /// earliest index. For example, from the origin with points (2,0,0), (-2,0,0), (1,0,0) the
        /// result is 2.
        /// </summary>
        public static int Closest(this Vector3 position, List<Vector3> points)
        {
            if (points.Count == 0)
            {
                return -1;
            }

            var closest = 0;
            var dist = Vector3.Distance(position, points[closest]);
            for (var i = 1; i < points.Count; i++)
            {
                var d = Vector3.Distance(position, points[i]);
                if (d < dist)
                {
                    dist = d;
                    closest = i;
                }
            }

            return closest;
        }

        /// <summary>
        /// Array counterpart of the list overload, with the same -1 result for empty input and the
        /// same tie rule.
        /// </summary>
        public static int Closest(this Vector3 position, Vector3[] points)
        {
            if (points.Length == 0)
            {
                return -1;
            }

            var closest = 0;
            var dist = Vector3.Distance(position, points[closest]);
            for (var i = 1; i < points.Length; i++)
            {
                var d = Vector3.Distance(position, points[i]);
                if (d < dist)
                {
                    dist = d;
                    closest = i;
                }
            }

            return closest;
        }

        /// <summary>
        /// Same scan for arbitrary items. The converter is called once per item, and the returned
        /// index refers to the list itself.
        /// </summary>
        public static int Closest<T>(this Vector3 position, List<T> list, Func<T, Vector3> toVector3Converter)
        {
            if (list.Count == 0)
            {
                return -1;
            }

            var closest = 0;
            var dist = Vector3.Distance(position, toVector3Converter(list[closest]));
            for (var i = 1; i < list.Count; i++)
            {
                var d = Vector3.Distance(position, toVector3Converter(list[i]));
                if (d < dist)
                {
                    dist = d;
                    closest = i;
                }
            }

            return closest;
        }

        /// <summary>
        /// Returns the point that lies distance units short of targetPosition, on the line from
        /// position toward it. With target (10,0,0), position (0,0,0) and distance 2 the result is
        /// (8,0,0). A negative distance overshoots past the target. If both positions coincide, the
        /// normal is zero and the target itself comes back.
        /// </summary>
        public static Vector3 PointTo(this Vector3 targetPosition, Vector3 position, float distance)
        {
            var normal = (targetPosition - position).normalized;
            return targetPosition - normal * distance;
        }

        /// <summary>
        /// Finds a spot distance units short of targetPosition along the last leg of the agent's
        /// navmesh path. It returns false when the agent is inactive or no complete path to the
        /// target is found (a partial path ends short of it). On success, point is either the
        /// stepped-back spot or, when that spot has no complete path, the corner before the target.
        /// </summary>
        public static bool AgentPointTo(this Vector3 targetPosition, NavMeshAgent agent, float distance, out Vector3 point)
        {
            if (_path == null)
            {
                _path = new NavMeshPath();
            }

            // An out parameter must be assigned on every return path, so both failure cases report
            // the zero vector.
            point = default;

            if (!agent.isActiveAndEnabled)
            {
                return false;
            }

            if (agent.CalculatePath(targetPosition, _path) && _path.status == NavMeshPathStatus.PathComplete)
            {
                // The second-to-last corner is where the final straight leg toward the target
                // begins, so stepping back along that leg keeps the point on the route.
                var previousCorner = _path.corners[_path.corners.Length - 2];
                point = targetPosition.PointTo(previousCorner, distance);
                // Reuses the cached path only to check that the stepped-back spot can be reached;
                // only the result and the path's status are used.
                if (!agent.CalculatePath(point, _path) || _path.status != NavMeshPathStatus.PathComplete)
                {
                    point = previousCorner;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Arithmetic mean of the points: (0,0,0) and (4,2,0) give (2,1,0).
        /// </summary>
        public static Vector3 MidPoint(this List<Vector3> points)
        {
            var midPoint = Vector3.zero;
            foreach (var point in points)
            {
                midPoint += point;
            }

            return midPoint / points.Count;
        }

        /// <summary>
        /// Mean of the converted items. An empty list throws ArgumentException before any division
        /// happens.
        /// </summary>
        public static Vector3 MidPoint<T>(this List<T> list, Func<T, Vector3> toVector3Converter)
        {
            if (list.Count == 0)
            {
                throw new ArgumentException();
            }

            var midPoint = toVector3Converter(list[0]);
            for (var i = 1; i < list.Count; i++)
            {
                midPoint += toVector3Converter(list[i]);
            }

            return midPoint / list.Count;
        }

        /// <summary> Получить дистанцию без учета высоты </summary>
        public static float HorizontalDistance(this Vector3 first, Vector3 second)
        {
            // Flattens both points to y = 0 so that height is ignored: (0,5,0) to (3,-2,4) is 5.
            return Vector3.Distance(new Vector3(first.x, 0, first.z), new Vector3(second.x, 0, second.z));
        }

        /// <summary> Вернуть знаковое значение разности дистанций, для того чтобы байти узнать, какой именно вектор ближе </summary>
        /// <param name="origin">Точка отсчета</param>
        /// <param name="vector1">Первый вектор</param>
        /// <param name="vector2">Второй вектор</param>
        public static float SignedDiference(this Vector3 origin, Vector3 vector1, Vector3 vector2)
        {
            // Returns the horizontal gap between the two vectors. It is positive when vector1 is
            // nearer to origin than vector2, and negative otherwise, ties included. Origin
            // (0,0,0), vector1 (1,0,0) and vector2 (4,0,0) give +3; swapping the two vectors gives
            // -3.
            var diff = vector1.HorizontalDistance(vector2);
            return origin.HorizontalDistance(vector2) > origin.HorizontalDistance(vector1) ? diff : -diff;
        }

        /// <summary>
        /// Draws consecutive segments that stay for duration seconds. Arrays with fewer than two
        /// points draw nothing.
        /// </summary>
        public static void DrawPath(this Vector3[] points, Color color, float duration)
        {
            for (var i = 1; i < points.Length; i++)
            {
                Debug.DrawLine(points[i - 1], points[i], color, duration);
            }
        }

        /// <summary>
        /// Total polyline length, summed over consecutive pairs: (0,0,0), (3,0,0), (3,4,0) gives 7.
        /// Fewer than two points give 0.
        /// </summary>
        public static float Distance(this Vector3[] points)
        {
            var d = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                d += Vector3.Distance(points[i - 1], points[i]);
            }

            return d;
        }

        /// <summary>
        /// Picks a random x and z inside the bounds and uses the fixed height y instead of the
        /// bounds' vertical extent.
        /// </summary>
        public static Vector3 GetRandomPoint(this Bounds bounds, float y)
        {
            return new Vector3(UnityEngine.Random.Range(bounds.min.x, bounds.max.x), y, UnityEngine.Random.Range(bounds.min.z, bounds.max.z));
        }

        /// <summary>
        /// Returns random position inside given bounds
        /// </summary>
        /// <param name="bounds">Area of random position</param>
        public static Vector3 GetRandomPoint(this Bounds bounds)
        {
            return new Vector3(UnityEngine.Random.Range(bounds.min.x, bounds.max.x), UnityEngine.Random.Range(bounds.min.y, bounds.max.y), UnityEngine.Random.Range(bounds.min.z, bounds.max.z));
        }

        /// <summary>
        /// Inclusive on both ends, because the integer Random.Range excludes its maximum. (1,3)
        /// yields 1, 2 or 3.
        /// </summary>
        public static int Random(this Vector2Int range) => UnityEngine.Random.Range(range.x, range.y + 1);

        /// <summary>
        /// Returns random float value between x and y for a respective range vector (x, y)
        /// </summary>
        public static float Random(this Vector2 range) => UnityEngine.Random.Range(range.x, range.y);

        /// <summary>
        /// Uniform point in a box of half-size range around point, then shifted by offset. Point
        /// (0,0,0), range (1,0,1) and offset (0,2,0) give x and z in [-1,1] and y exactly 2.
        /// </summary>
        public static Vector3 RandomAroundPoint(this Vector3 point, Vector3 range, Vector3 offset)
        {
            return new Vector3(UnityEngine.Random.Range(point.x - range.x, point.x + range.x) + offset.x, UnityEngine.Random.Range(point.y - range.y, point.y + range.y) + offset.y, UnityEngine.Random.Range(point.z - range.z, point.z + range.z) + offset.z);
        }

        /// <summary>
        /// Random x in [-range.x, range.x] and y in [-range.y, range.y]; z is always 0.
        /// </summary>
        public static Vector3 RandomOffset(this Vector2 range)
        {
            return new Vector3(UnityEngine.Random.Range(-range.x, range.x), UnityEngine.Random.Range(-range.y, range.y));
        }

        /// <summary>
        /// Mathf.RoundToInt rounds halves to the nearest even integer, so 2.5 becomes 2 and 3.5
        /// becomes 4.
        /// </summary>
        public static Vector3Int ToInt(this Vector3 vec)
        {
            return new Vector3Int(Mathf.RoundToInt(vec.x), Mathf.RoundToInt(vec.y), Mathf.RoundToInt(vec.z));
        }

        public static Vector2Int ToInt(this Vector2 vec)
        {
            return new Vector2Int(Mathf.RoundToInt(vec.x), Mathf.RoundToInt(vec.y));
        }

        /// <summary>
        /// Rotates vector around pivot by shifting it into pivot space, applying the quaternion and
        /// shifting it back. The default pivot is the world origin. (2,0,0) rotated 90 degrees
        /// about y around (1,0,0) gives (1,0,-1).
        /// </summary>
        public static Vector3 RotateAround(this Vector3 vector, Quaternion rotation, Vector3 pivot = default(Vector3))
        {
            // Move pivot point to origin
            var direction = vector - pivot;

            // Rotate
            direction = rotation * direction;

            // Move pivot point back and return result
            return direction + pivot;
        }

        /// <summary>
        /// The Euler overloads build a quaternion in Unity's z, x, y order and defer to the
        /// quaternion version.
        /// </summary>
        public static Vector3 RotateAround(this Vector3 vector, Vector3 rotation, Vector3 pivot = default(Vector3)) => vector.RotateAround(Quaternion.Euler(rotation), pivot);
        public static Vector3 RotateAround(this Vector3 vector, float x, float y, float z, Vector3 pivot = default(Vector3)) => vector.RotateAround(Quaternion.Euler(x, y, z), pivot);

        /// <summary>
        /// Returns a vector perpendicular to vec, not normalized. It crosses vec with forward and
        /// with up and keeps the longer result, so a vec parallel to one of those axes still gets a
        /// non-zero tangent. For (0,0,1), the cross with forward is zero, so the cross with up,
        /// (-1,0,0), is returned.
        /// </summary>
        public static Vector3 Tangent(this Vector3 vec)
        {
            var tangent1 = Vector3.Cross(vec, Vector3.forward);
            var tangent2 = Vector3.Cross(vec, Vector3.up);

            return tangent1.magnitude > tangent2.magnitude ? tangent1 : tangent2;
        }
    }
}
