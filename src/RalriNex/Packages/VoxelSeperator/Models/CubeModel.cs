/*
 * Serializable description of one cube: its local position, size and material.
 */
using System;
using UnityEngine;

namespace RalriNex.Packages.VoxelSeperator.Models
{
    [Serializable]
    public class CubeModel
    {
        public Vector3 LocalPosition;
        public Vector3 Size;
        public Material Material;
    }
}
