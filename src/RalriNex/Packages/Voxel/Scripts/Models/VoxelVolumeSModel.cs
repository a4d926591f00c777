/*
 * ScriptableObject asset wrapping one VoxelVolumeModel so that volume data can be stored as an
 * asset.
 */
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Models
{
    public class VoxelVolumeSModel : ScriptableObject
    {
        public VoxelVolumeModel Data;
    }
}
