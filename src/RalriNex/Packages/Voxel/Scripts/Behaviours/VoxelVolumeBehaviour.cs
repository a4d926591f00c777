/*
 * Holds one volume model and its cube behaviours, and sets the kinematic state of all cubes
 * together.
 */
using RalriNex.Packages.Voxel.Scripts.Models;
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Behaviours
{
    public class VoxelVolumeBehaviour : MonoBehaviour
    {
        public CubeBehaviour[] Cubes;
        public VoxelVolumeModel Data;
        private bool _rigidbodiesActivated = false;

        public void Initialize(VoxelVolumeModel data)
        {
            Data = data;

            // One empty slot per model cube; SetPhysics calls every entry, so each slot must hold
            // a CubeBehaviour first.
            Cubes = new CubeBehaviour[Data.Cubes.Length];
        }

        private void OnEnable()
        {
            // Re-enabling resets the flag to false, so a following SetPhysics(false) is skipped
            // even if the cubes were left kinematic.
            _rigidbodiesActivated = false;
        }

        public void SetPhysics(bool activate)
        {
            if(_rigidbodiesActivated == activate) return;
            
            _rigidbodiesActivated = activate;
            foreach (var cube in Cubes)
            {
                cube.SetPhysic(_rigidbodiesActivated);
            }
        }
    }
}
