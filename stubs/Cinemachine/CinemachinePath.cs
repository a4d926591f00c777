// Stand-in for the Cinemachine package: paths as straight segments between waypoints, cameras as plain holders; see README.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachinePath : CinemachinePathBase
    {
        [Serializable]
        public struct Waypoint
        {
            /// <summary>
            /// Only a position; Cinemachine's waypoints also carry a tangent and a roll.
            /// </summary>
            public Vector3 position;
        }

        public bool m_Looped;
        public Waypoint[] m_Waypoints = new Waypoint[0];

        private Vector3[] WorldPoints()
        {
            int count = m_Waypoints.Length;
            var points = new Vector3[m_Looped && count > 1 ? count + 1 : count];
            for (int i = 0; i < points.Length; i++)
                points[i] = transform.TransformPoint(m_Waypoints[i % count].position);
            return points;
        }

        public override float PathLength
        {
            get
            {
                Vector3[] points = WorldPoints();
                float length = 0f;
                for (int i = 1; i < points.Length; i++)
                    length += Vector3.Distance(points[i - 1], points[i]);
                return length;
            }
        }

        // World position at pos, measured in waypoint indices, world distance or 0..1 of the length.
        public override Vector3 EvaluatePositionAtUnit(float pos, PositionUnits units)
        {
            Vector3[] points = WorldPoints();
            if (points.Length == 0)
                return transform.position;
            if (points.Length == 1)
                return points[0];
            // Positions are clamped to the ends of the path even when m_Looped is set, unlike
            // Cinemachine, which wraps them around a looped path.
            if (units == PositionUnits.PathUnits)
            {
                float clamped = Mathf.Clamp(pos, 0f, points.Length - 1);
                int index = Mathf.Min((int)clamped, points.Length - 2);
                return Vector3.Lerp(points[index], points[index + 1], clamped - index);
            }
            float distance = units == PositionUnits.Normalized ? pos * PathLength : pos;
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (distance <= segment || i == points.Length - 1)
                    return Vector3.Lerp(points[i - 1], points[i], segment > 0f ? distance / segment : 0f);
                distance -= segment;
            }
            return points[points.Length - 1];
        }
    }
}
