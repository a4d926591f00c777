/*
 * Calls Recycle on itself when Unity sends OnParticleSystemStopped, which needs the system's stop
 * action set to Callback.
 */
using RalriNex.Packages.PanObjectPool;
using UnityEngine;

namespace RalriNex.Packages.ParticlePooling
{
    public class ParticleHandlerBehaviour : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _particleSystem;

        private void OnParticleSystemStopped()
        {
            this.Recycle();
        }
    }
}
