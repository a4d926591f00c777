/*
 * Serializable cube data that CubeBehaviour.Initialize applies as local position, local scale and
 * renderer material.
 */
using System;
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Models
{
    [Serializable]
    public class CubeModel
    {
        public Vector3 LocalPosition;
        public Vector3 Size;
        public Material Material;
    }
}
