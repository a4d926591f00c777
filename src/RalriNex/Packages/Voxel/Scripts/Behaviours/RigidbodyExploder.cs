/*
 * Pins a set of rigidbodies in place and later scatters them with an explosion impulse.
 * Initialize, or SetRigidbodies from the inspector context menu, must run first, since both
 * Explode overloads walk the stored collection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Behaviours
{
    public class RigidbodyExploder : MonoBehaviour
    {
        [SerializeField] private float upwardsModifier;
        [SerializeField] private float explosionRadius;
        [SerializeField] private float explosionForce;
        [Range(0f, 1f)][SerializeField] private float explosionDamping;
        
        IEnumerable<Rigidbody> _rigidbodies;

        public void Initialize(IEnumerable<Rigidbody> rigidBodies)
        {
            // Stored as given and enumerated again by each Explode, so it must keep yielding the
            // same bodies.
            _rigidbodies = rigidBodies;
            foreach (var rigidbody in rigidBodies)
            {
                rigidbody.maxAngularVelocity = 5f;
                // All axes frozen, kinematic, gravity off and asleep: the bodies stay put until
                // the two-argument Explode frees them.
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX |
                                        RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
                rigidbody.Sleep();
            }
        }

        public void Explode(Vector3 explosionPosition)
        {
            // Adds the impulse without touching constraints, kinematic or gravity settings.
            foreach (var rigidbody in _rigidbodies)
            {
                rigidbody.AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier,
                    ForceMode.Impulse);
            }
        }
        
        public void Explode(Vector3 explosionPosition, Rigidbody explosionSource)
        {
            foreach (var rigidbody in _rigidbodies)
            {
                rigidbody.constraints = RigidbodyConstraints.None;
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;

                // Carries over part of the source's motion before the radial push: a source
                // velocity of (0, 0, 20) with damping 0.25 gives each body an impulse of (0, 0,
                // 5).
                rigidbody.AddForce(explosionSource.velocity * explosionDamping, ForceMode.Impulse);

                // The impulse shrinks with distance from explosionPosition, and bodies beyond
                // explosionRadius get none.
                rigidbody.AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier,
                    ForceMode.Impulse);
            }
        }

        [ContextMenu("Set Rigidbodies")]
        private void SetRigidbodies()
        {
            _rigidbodies = GetComponentsInChildren<Rigidbody>();
        }

        private void DistributeVoxelsToLayers()
        {
            int counter = 0;
            foreach (var rigidbody in _rigidbodies)
            {
                // Round-robin over three layers: bodies 0, 3 and 6 go to Voxel, bodies 1, 4 and 7
                // to Voxel2, and the rest to Voxel3.
                if(counter % 3 == 0)
                    rigidbody.gameObject.layer = LayerMask.NameToLayer("Voxel");
                else if(counter % 3 == 1)
                    rigidbody.gameObject.layer = LayerMask.NameToLayer("Voxel2");
                else
                    rigidbody.gameObject.layer = LayerMask.NameToLayer("Voxel3");
                
                counter++;
            }
        }
    }
}
