/*
 * Serializable volume data; VoxelVolumeBehaviour.Initialize builds one cube per entry of Cubes.
 */
using System;
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Models
{
    [Serializable]
    public class VoxelVolumeModel
    {
        public Vector3 LocalPosition;
        public Vector3 Rotation;
        public CubeModel[] Cubes;

    }
}
