// Stand-in for the Unity engine (UnityEngine Gizmos): editor drawing; draws nothing, but a host gizmo pass
// (EngineHost.DrawGizmos) lists what was drawn; see README.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        // Set while EngineHost.DrawGizmos runs a pass.
        internal static List<string> Pass;

        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
            Pass?.Add($"sphere {center} r={radius} {color}");
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Pass?.Add($"line {from} -> {to} {color}");
        }
    }
}
