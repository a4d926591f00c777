// Stand-in for the Cinemachine package: paths as straight segments between waypoints, cameras as plain holders; see README.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}
