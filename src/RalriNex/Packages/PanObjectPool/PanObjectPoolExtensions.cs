/*
 * Extension shortcuts that forward to PanObjectPoolManager, so prefabs and components can be
 * spawned and recycled with a method call on the object itself.
 */
using UnityEngine;

namespace RalriNex.Packages.PanObjectPool
{
    public static class PanObjectPoolExtensions
    {
        public static GameObject Spawn(this GameObject prefab, Transform parent)
        {
            return PanObjectPoolManager.Spawn(prefab, parent);
        }

        public static T Spawn<T>(this T prefab) where T : Component
        {
            // The copy gets no parent, so it sits at the scene root; GetComponent looks only on
            // the copy's root object, not its children.
            return PanObjectPoolManager.Spawn(prefab.gameObject, null).GetComponent<T>();
        }

        public static void Recycle(this GameObject obj)
        {
            PanObjectPoolManager.Recycle(obj);
        }

        public static void Recycle(this Component component)
        {
            // The whole GameObject that holds the component goes back to the pool, not just the
            // component.
            PanObjectPoolManager.Recycle(component.gameObject);
        }
    }
}
