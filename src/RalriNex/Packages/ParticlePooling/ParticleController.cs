/*
 * When the singleton awakes, it creates an object pool for each particle prefab set in the
 * inspector, passing the number mapped to that prefab. A Play extension obtains an instance
 * through Spawn and places it at a world position.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RalriNex.Packages.PanObjectPool;
using RocketUtils.SerializableDictionary;
using UnityEngine;

namespace RalriNex.Packages.ParticlePooling
{
    public class ParticleController : SingletonBehaviour<ParticleController>
    {
        [SerializeField] private ParticleDictionary _particles;

        protected override void OnAwake()
        {
            foreach (ParticleSystem systemPrefab in _particles.Keys)
            {
                PanObjectPoolManager.CreatePool(systemPrefab, _particles[systemPrefab]);
            }
        }

        /// <summary>
        /// A concrete subclass, so that Unity can serialize the generic dictionary as a field.
        /// </summary>
        [System.Serializable]
        public class ParticleDictionary : SerializableDictionary<ParticleSystem, int>
        {
        }
    }

    public static class ParticleExtensions
    {
        public static ParticleSystem Play(this ParticleSystem particle, Vector3 position)
        {
            var system = particle.Spawn();
            system.transform.position = position;
            return system;
        }
    }
}
