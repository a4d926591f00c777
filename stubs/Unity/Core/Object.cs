// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects: each gets a counting instance id, and once destroyed it compares
    /// equal to null and converts to false; Instantiate, Destroy and the Find methods hand their
    /// work to Cloner and Engine.
    /// </summary>
    public class Object
    {
        private static int _nextInstanceId;

        [NonSerialized] internal int _instanceId = NextInstanceId();
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name = "";
        [NonSerialized] private HideFlags _hideFlags;

        /// <summary>
        /// Ids here count up from 1 for every object, while Unity gives objects created at run time
        /// negative ids.
        /// </summary>
        internal static int NextInstanceId() => ++_nextInstanceId;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        public HideFlags hideFlags
        {
            get => _hideFlags;
            set => _hideFlags = value;
        }

        internal virtual string GetName() => _name;

        internal virtual void SetName(string value) => _name = value ?? "";

        public int GetInstanceID() => _instanceId;

        public override string ToString() => IsAlive(this) ? $"{name} ({GetType().FullName})" : "null";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

        public override int GetHashCode() => _instanceId;

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static bool operator ==(Object x, Object y)
        {
            var xAlive = IsAlive(x);
            var yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return !xAlive && !yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        #region Instantiate

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, null, false, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Cloner.Instantiate(original, parent, false, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        #endregion

        #region Destroy

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsAlive(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._dontDestroyOnLoad = true;
        }

        #endregion

        #region Find

        // Objects on active GameObjects only, in creation order, as Unity.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Engine.FindAll(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.FindAll(typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        #endregion
    }
}
