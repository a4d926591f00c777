/*
 * Immutable pair of the points a merge earned and the world position where it happened.
 */
using Fentator.FloatingPoint;
using UnityEngine;

namespace Assets.Game.Scripts.Models
{
    public struct MergeData
    {
        public ScientificFloat PointsGained { get; }
        public Vector3 MergePoint { get; }

        public MergeData(ScientificFloat points, Vector3 point)
        {
            PointsGained = points;
            MergePoint = point;
        }
    }
}
