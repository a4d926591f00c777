/*
 * Default position, scale and rotation; a zeroed instance has zero scale and an all-zero,
 * non-identity rotation.
 */
using UnityEngine;

namespace RalriNex.Packages.PanObjectPool
{
    public struct PooledObjectTransform
    {
        public Vector3 DefaultPosition;
        public Vector3 DefaultScale;
        public Quaternion DefaultRotation;
    }
}
