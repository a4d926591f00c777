/*
 * Applies a CubeModel to this object's transform and renderer, and switches its rigidbody's
 * kinematic state.
 */
using RalriNex.Packages.Voxel.Scripts.Models;
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Behaviours
{
    public class CubeBehaviour: MonoBehaviour
    {
        [SerializeField]
        private Renderer _renderer;

        [SerializeField]
        private Rigidbody _rigidbody;

        private CubeModel _data;
        public void Initialize(CubeModel data)
        {
            _data = data;
            if (!_renderer) _renderer = GetComponent<Renderer>();
            if (!_rigidbody) _rigidbody = GetComponent<Rigidbody>();

            transform.localPosition = _data.LocalPosition;
            transform.localScale = data.Size;
            _renderer.material = data.Material;
        }

        public void SetPhysic(bool value)
        {
            // Written straight to isKinematic: true stops forces from moving the cube.
            _rigidbody.isKinematic = value;
        }
    }
}
