/*
 * Serializable volume: its local position, rotation as a Vector3, and the cubes it holds.
 */
using System;
using UnityEngine;

namespace RalriNex.Packages.VoxelSeperator.Models
{
    [Serializable]
    public class VoxelVolumeModel
    {
        public Vector3 LocalPosition;
        public Vector3 Rotation;
        public CubeModel[] Cubes;

    }
}
