/*
 * Splits a volume: OpenPhysics, once, hands every child cube's rigidbody to physics; OnEnable
 * clears the one-shot flag so that each re-enable allows it again.
 */
using UnityEngine;

namespace RalriNex.Packages.VoxelSeperator.Behaviours
{
    public class VolumeBehaviour : MonoBehaviour
    {
        private bool _rigidbodiesActivated = false;

        private void OnEnable()
        {
            _rigidbodiesActivated = false;
        }

        public void OpenPhysics()
        {
            if(_rigidbodiesActivated) return;

            _rigidbodiesActivated = true;
            // The volume comes apart: each cube's rigidbody falls on its own.
            foreach (var body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = false;
                body.useGravity = true;
            }
        }
    }
}
