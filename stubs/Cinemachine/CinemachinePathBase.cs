// Stand-in for the Cinemachine package: paths as straight segments between waypoints, cameras as plain holders; see README.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachinePathBase : MonoBehaviour
    {
        public enum PositionUnits
        {
            PathUnits,
            Distance,
            Normalized
        }

        public abstract float PathLength { get; }

        public abstract Vector3 EvaluatePositionAtUnit(float pos, PositionUnits units);
    }
}
