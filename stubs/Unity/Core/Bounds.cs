// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        private Vector3 _center;
        private Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 size { get => _extents * 2f; set => _extents = value * 0.5f; }
        public Vector3 min => _center - _extents;
        public Vector3 max => _center + _extents;

        public override string ToString() => $"Center: {_center}, Extents: {_extents}";
    }
}
