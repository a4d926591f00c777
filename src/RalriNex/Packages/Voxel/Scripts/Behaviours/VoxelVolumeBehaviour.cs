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
            transform.localPosition = Data.LocalPosition;
            transform.localEulerAngles = Data.Rotation;

            // One cube child per model cube, each with its renderer and rigidbody.
            Cubes = new CubeBehaviour[Data.Cubes.Length];
            for (int i = 0; i < Cubes.Length; i++)
            {
                Cubes[i] = new GameObject("Cube" + i, typeof(MeshRenderer), typeof(Rigidbody)).AddComponent<CubeBehaviour>();
                Cubes[i].transform.SetParent(transform, false);
                Cubes[i].Initialize(Data.Cubes[i]);
            }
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
