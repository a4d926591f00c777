// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Instantiate: clones the object tree with its serialized fields, as Unity. Fields of the game's types are
    // copied when public or [SerializeField]/[SerializeReference] and of a type Unity serializes; fields of the
    // stand-ins' own types (their state is Unity's serialized state) are all copied except [NonSerialized] and
    // delegate fields (runtime subscriptions). References to objects inside the cloned tree point at the clones;
    // other fields keep their initial values.
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Assembly _stubs = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return CloneAsset(original);
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CreateTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            clone.name = source.name + "(Clone)";
            var t = clone._transform;
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent == null || worldSpace)
            {
                // With a parent and worldSpace, this stub carries over only the world position and
                // rotation, and the local scale stays the source's. Unity's world-space
                // instantiation also keeps the world scale.
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            var subtree = new List<GameObject>();
            foreach (var pair in map)
            {
                if (pair.Value is GameObject go)
                {
                    subtree.Add(go);
                }
            }
            Engine.ActivateAll(subtree);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, true) { tag = source.tag, _activeSelf = source._activeSelf };
            clone.layer = source.layer;
            map[source] = clone;
            if (source._transform is RectTransform)
            {
                Engine.AddComponent(clone, typeof(RectTransform));
            }
            map[source._transform] = clone._transform;
            foreach (var c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                var copy = (Component)New(c.GetType());
                copy._gameObject = clone;
                clone._components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source._transform._children)
            {
                var childClone = CreateTree(child._gameObject, map);
                childClone._transform._parent = clone._transform;
                clone._transform._children.Add(childClone._transform);
            }
            return clone;
        }

        private static Object CloneAsset(Object original)
        {
            var clone = (Object)New(original.GetType());
            CopyFields(original, clone, null, 0);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so)
            {
                Engine.Send(so, "Awake");
                Engine.Send(so, "OnEnable");
            }
            return clone;
        }

        private static object New(Type type)
        {
            var instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            if (instance is Object o && o._instanceId == 0)
            {
                o._instanceId = Object.NextInstanceId();
            }
            return instance;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags))
                {
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    var stub = type.Assembly == _stubs;
                    if (stub && typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    // Each occurrence is copied on its own here. So when two [SerializeReference]
                    // fields of one object share an instance, the clone gets two separate copies,
                    // while Unity keeps such references shared within the clone.
                    var byReference = field.IsDefined(typeof(SerializeReference), false);
                    if (!stub && (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false) || byReference)
                                  || !byReference && !Serializable(field.FieldType)))
                    {
                        continue;
                    }
                    field.SetValue(target, CloneValue(field.GetValue(source), field.FieldType, map, depth, !stub && !byReference));
                }
            }
        }

        // A listener on an object of the cloned tree calls the clone's copy, as Unity's persistent listeners do.
        private static Delegate Retarget(Delegate call, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (var single in call.GetInvocationList())
            {
                var copy = single.Target is Object o && map != null && map.TryGetValue(o, out var clone) && !single.Method.IsStatic
                    ? Delegate.CreateDelegate(single.GetType(), clone, single.Method)
                    : single;
                result = Delegate.Combine(result, copy);
            }
            return result;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && !IsCollection(t.GetElementType()) && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = t.GetGenericArguments()[0];
                return !IsCollection(e) && Serializable(e);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return t.Assembly == _stubs && t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static bool IsCollection(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // fill: a game field Unity serializes is never null after loading (empty string, list, array or new object).
        private static object CloneValue(object value, Type declared, Dictionary<Object, Object> map, int depth, bool fill)
        {
            if (value == null)
            {
                if (!fill || depth >= MaxDepth || typeof(Object).IsAssignableFrom(declared))
                {
                    return null;
                }
                if (declared == typeof(string))
                {
                    return "";
                }
                if (declared.IsArray)
                {
                    return Array.CreateInstance(declared.GetElementType(), 0);
                }
                if (declared.IsClass)
                {
                    var created = New(declared);
                    CopyFields(created, created, map, depth + 1);
                    return created;
                }
                return null;
            }
            var type = value.GetType();
            if (value is Object o)
            {
                return map != null && map.TryGetValue(o, out var clone) ? clone : o;
            }
            if (value is Delegate call)
            {
                return Retarget(call, map);
            }
            if (type.IsPrimitive || type.IsEnum || value is string || depth >= MaxDepth)
            {
                return value;
            }
            if (value is Array array)
            {
                var elementType = type.GetElementType();
                var copy = Array.CreateInstance(elementType, array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), elementType, map, depth + 1, fill), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(CloneValue(item, elementType, map, depth + 1, fill));
                }
                return copy;
            }
            if (value is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = CloneValue(entry.Value, typeof(object), map, depth + 1, false);
                }
                return copy;
            }
            if (type.Assembly == _stubs && type.IsValueType)
            {
                return value;
            }
            // This stub rebuilds a [Serializable] class value as its runtime type. For a plain
            // field without [SerializeReference], Unity serializes by the declared field type, so
            // a derived instance comes back there as the base type.
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly)
            {
                var copy = type.IsValueType ? RuntimeHelpers.GetObjectValue(value) : New(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
