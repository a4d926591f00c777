/*
 * Keeps a one-shot physics flag: OpenPhysics sets it once, and OnEnable clears it so that each
 * re-enable allows it again.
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
        }
    }
}
