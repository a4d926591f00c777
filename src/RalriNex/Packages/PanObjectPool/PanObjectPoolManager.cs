/*
 * Keeps per-prefab pools of inactive copies in static dictionaries that every caller shares. Spawn
 * creates a pool on first use, pops a pooled copy that still exists or instantiates a new one,
 * resets a reused copy's local transform to the prefab values saved when the pool was made,
 * activates the copy and records which prefab it came from. Recycle uses that record to push the
 * copy back, deactivated; an object without a record is destroyed instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Packages.PanObjectPool
{
    // One pool of inactive copies per prefab: Spawn reuses a recycled copy before it makes a new one,
    // Recycle deactivates a spawned copy and keeps it for the next Spawn.
    public static class PanObjectPoolManager
    {
        /// <summary>
        /// Pooled, inactive copies per prefab; a stack, so the most recently recycled copy is
        /// reused first.
        /// </summary>
        private static readonly Dictionary<GameObject, Stack<GameObject>> _pools = new Dictionary<GameObject, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, PooledObjectTransform> _defaults = new Dictionary<GameObject, PooledObjectTransform>();
        /// <summary>
        /// Maps each copy currently handed out to its prefab; an entry exists only between Spawn
        /// and Recycle.
        /// </summary>
        private static readonly Dictionary<GameObject, GameObject> _spawnedFrom = new Dictionary<GameObject, GameObject>();

        public static void CreatePool<T>(T prefab, int initialSize) where T : Component
        {
            CreatePool(prefab.gameObject, initialSize);
        }

        public static void CreatePool(GameObject prefab, int initialSize)
        {
            // A second CreatePool for the same prefab does nothing, whatever initialSize it
            // passes, so pools never grow here.
            if (_pools.ContainsKey(prefab))
            {
                return;
            }

            var pool = new Stack<GameObject>();
            _pools.Add(prefab, pool);
            // Captured once, from the prefab's local transform when its pool is first created.
            _defaults[prefab] = new PooledObjectTransform
            {
                DefaultPosition = prefab.transform.localPosition,
                DefaultScale = prefab.transform.localScale,
                DefaultRotation = prefab.transform.localRotation
            };

            for (int i = 0; i < initialSize; i++)
            {
                // Pre-made copies have no parent until Spawn reparents them.
                var obj = Object.Instantiate(prefab);
                obj.SetActive(false);
                pool.Push(obj);
            }
        }

        public static GameObject Spawn(GameObject prefab, Transform parent)
        {
            // Makes sure a pool exists, so the _pools lookup below never misses.
            CreatePool(prefab, 0);
            var pool = _pools[prefab];

            GameObject obj = null;
            // Skips pooled copies that were destroyed while waiting, since Unity's == null is true
            // for them; with a stack of [a, destroyed b], b is popped and dropped, then a is used.
            while (obj == null && pool.Count > 0)
            {
                obj = pool.Pop();
            }

            if (obj == null)
            {
                // A fresh copy already carries the prefab's local transform under the parent, so
                // only reused copies need the reset below.
                obj = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
            }
            else
            {
                var defaults = _defaults[prefab];
                // false keeps the local values rather than the world pose, so the assignments
                // below are relative to the new parent.
                obj.transform.SetParent(parent, false);
                obj.transform.localPosition = defaults.DefaultPosition;
                obj.transform.localRotation = defaults.DefaultRotation;
                obj.transform.localScale = defaults.DefaultScale;
            }

            obj.SetActive(true);
            _spawnedFrom[obj] = prefab;
            return obj;
        }

        public static void Recycle(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }

            // An object not spawned here, or one recycled a second time, has no entry and is
            // destroyed; a copy destroyed that way stays in its stack until Spawn's loop drops it.
            if (!_spawnedFrom.TryGetValue(obj, out var prefab))
            {
                Object.Destroy(obj);
                return;
            }

            _spawnedFrom.Remove(obj);
            // The copy keeps its current parent while pooled; Spawn reparents it on reuse.
            obj.SetActive(false);
            _pools[prefab].Push(obj);
        }
    }
}
