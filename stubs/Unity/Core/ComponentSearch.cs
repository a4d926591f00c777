// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ComponentSearch
    {
        internal static T First<T>(GameObject go, bool children, bool parents, bool includeInactive)
        {
            foreach (var c in Walk<T>(go, children, parents, includeInactive))
            {
                return c;
            }
            return default;
        }

        internal static List<T> Collect<T>(GameObject go, bool children, bool parents, bool includeInactive) =>
            new List<T>(Walk<T>(go, children, parents, includeInactive));

        private static IEnumerable<T> Walk<T>(GameObject go, bool children, bool parents, bool includeInactive)
        {
            if (parents)
            {
                for (var t = go.transform; t != null; t = t._parent)
                {
                    if (includeInactive || t._gameObject.activeInHierarchy)
                    {
                        foreach (var c in Own<T>(t._gameObject))
                        {
                            yield return c;
                        }
                    }
                }
                yield break;
            }
            if (!includeInactive && !go.activeInHierarchy)
            {
                yield break;
            }
            foreach (var c in Own<T>(go))
            {
                yield return c;
            }
            if (!children)
            {
                yield break;
            }
            foreach (var child in go.transform._children.ToArray())
            {
                foreach (var c in Walk<T>(child._gameObject, true, false, includeInactive))
                {
                    yield return c;
                }
            }
        }

        private static IEnumerable<T> Own<T>(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (c is T t && !c._destroyed)
                {
                    yield return t;
                }
            }
        }
    }
}
