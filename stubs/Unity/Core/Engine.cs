// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The engine's state: live objects, the life cycle, messages, coroutines and pending destroys.
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Component> _startQueue = new List<Component>();
        private static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static int _tick;
        private static bool _quitRequested;
        private static bool _quitDone;
        private static bool _loading;

        internal static bool QuitRequested => _quitRequested || _quitDone;

        #region Objects and components

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static string PathOf(GameObject go)
        {
            var path = go.name;
            for (var t = go._transform._parent; t != null; t = t._parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (var c in go._components.ToArray())
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go._destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{type}' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) ? ToRectTransform(go) : go._transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && go.GetComponent(require.m_Type0) == null)
                {
                    AddComponent(go, require.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            if (c is Canvas canvas)
            {
                canvas.FitToScreen();
            }
            if (go.activeInHierarchy && !_loading)
            {
                Activate(c);
            }
            return c;
        }

        // Unity swaps the Transform for a RectTransform in place, keeping its place in the hierarchy.
        private static RectTransform ToRectTransform(GameObject go)
        {
            if (go._transform is RectTransform existing)
            {
                return existing;
            }
            var old = go._transform;
            var rt = new RectTransform
            {
                _gameObject = go,
                _parent = old._parent,
                _localPosition = old._localPosition,
                _localRotation = old._localRotation,
                _localScale = old._localScale
            };
            rt._children.AddRange(old._children);
            foreach (var child in rt._children)
            {
                child._parent = rt;
            }
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rt;
            }
            go._components[0] = rt;
            go._transform = rt;
            old._destroyed = true;
            return rt;
        }

        #endregion

        #region Life cycle

        private static bool IsEnabled(Component c) => !(c is Behaviour b) || b._enabled;

        // The object became active in the hierarchy (or the component was added to an active object).
        internal static void Activate(Component c)
        {
            if (c._destroyed)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
                _startQueue.Add(c);
                if (c._destroyed || !c._gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (IsEnabled(c) && !c._enableSent)
            {
                c._enableSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c._enableSent)
            {
                c._enableSent = false;
                Send(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (_loading || b._destroyed || !b._awoken || !b._gameObject.activeInHierarchy)
            {
                return;
            }
            if (b._enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        // Runs a change of active state or parent, then sends Awake/OnEnable/OnDisable to what it turned on or off.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            if (_loading)
            {
                change();
                return;
            }
            var subtree = new List<GameObject>();
            Collect(root, subtree);
            var before = subtree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (var i = 0; i < subtree.Count; i++)
            {
                var go = subtree[i];
                var now = go.activeInHierarchy;
                if (now == before[i] || go._destroyed)
                {
                    continue;
                }
                foreach (var c in go._components.ToArray())
                {
                    if (go.activeInHierarchy != now)
                    {
                        break;
                    }
                    if (now)
                    {
                        Activate(c);
                    }
                    else
                    {
                        Deactivate(c);
                    }
                }
                if (!now)
                {
                    StopCoroutinesOf(go);
                }
            }
        }

        // As a scene load: the objects built here get Awake/OnEnable once all are built, in creation order.
        internal static void LoadScene(Action build)
        {
            _loading = true;
            try
            {
                build();
            }
            finally
            {
                _loading = false;
            }
            ActivateAll(Objects.ToArray());
        }

        internal static void ActivateAll(IEnumerable<GameObject> objects)
        {
            foreach (var go in objects)
            {
                foreach (var c in go._components.ToArray())
                {
                    if (!_loading && go.activeInHierarchy)
                    {
                        Activate(c);
                    }
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go._transform._children.ToArray())
            {
                Collect(child._gameObject, into);
            }
        }

        private static void RunStarts()
        {
            for (var i = 0; i < _startQueue.Count; i++)
            {
                var c = _startQueue[i];
                if (c._destroyed || c._started)
                {
                    _startQueue.RemoveAt(i--);
                    continue;
                }
                if (!IsEnabled(c) || !c._gameObject.activeInHierarchy)
                {
                    continue;
                }
                c._started = true;
                _startQueue.RemoveAt(i--);
                var result = Send(c, "Start");
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine, null);
                }
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (var go in Objects.ToArray())
            {
                foreach (var c in go._components.ToArray())
                {
                    if (c._started && !c._destroyed && IsEnabled(c) && go.activeInHierarchy)
                    {
                        Send(c, message);
                    }
                }
            }
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (var go in Objects.ToArray())
            {
                foreach (var c in go._components.ToArray())
                {
                    if (c._awoken && !c._destroyed && go.activeInHierarchy)
                    {
                        Send(c, message, args);
                    }
                }
            }
        }

        #endregion

        #region Messages

        private static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (_messages.TryGetValue((type, name), out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethod)
                        ?? t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethod);
            }
            _messages[(type, name)] = found;
            return found;
        }

        // Calls a message by name, as Unity: private and inherited methods too; an exception is logged, not thrown.
        internal static object Send(Object target, string message, params object[] args)
        {
            var method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner._destroyed || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            _coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (!co._done && co._owner == (object)owner && which(co))
                {
                    Finish(co);
                }
            }
        }

        private static void StopCoroutinesOf(GameObject go)
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (!co._done && co._owner._gameObject == (object)go)
                {
                    Finish(co);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            if (co._done)
            {
                return;
            }
            co._done = true;
            co._stack.Clear();
            foreach (var waiting in _coroutines.ToArray())
            {
                if (!waiting._done && waiting._wait == Coroutine.Wait.Coroutine && waiting._waitingOn == co)
                {
                    waiting._wait = Coroutine.Wait.None;
                    Resume(waiting);
                }
            }
        }

        private static void Resume(Coroutine co)
        {
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co._done)
                {
                    return;
                }
                if (!moved)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                co._yieldFrame = Time._frameCount;
                co._yieldTick = _tick;
                switch (top.Current)
                {
                    case null:
                        co._wait = Coroutine.Wait.Frame;
                        return;
                    case WaitForSeconds w:
                        co._wait = Coroutine.Wait.Seconds;
                        co._until = Time._time + w._seconds;
                        return;
                    case WaitForFixedUpdate _:
                        co._wait = Coroutine.Wait.FixedUpdate;
                        return;
                    case WaitForEndOfFrame _:
                        co._wait = Coroutine.Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other._done)
                        {
                            continue;
                        }
                        co._wait = Coroutine.Wait.Coroutine;
                        co._waitingOn = other;
                        return;
                    case AsyncOperation op:
                        if (op.isDone)
                        {
                            continue;
                        }
                        co._wait = Coroutine.Wait.Async;
                        co._async = op;
                        return;
                    case IEnumerator nested:
                        co._stack.Push(nested);
                        continue;
                    default:
                        co._wait = Coroutine.Wait.Frame;
                        return;
                }
            }
        }

        private static void RunCoroutines(params Coroutine.Wait[] kinds)
        {
            _tick++;
            for (var i = 0; i < _coroutines.Count; i++)
            {
                var co = _coroutines[i];
                if (co._done || co._yieldTick == _tick || Array.IndexOf(kinds, co._wait) < 0)
                {
                    continue;
                }
                bool ready;
                switch (co._wait)
                {
                    case Coroutine.Wait.Frame:
                        ready = Time._frameCount > co._yieldFrame;
                        break;
                    case Coroutine.Wait.Seconds:
                        ready = Time._frameCount > co._yieldFrame && Time._time >= co._until - 1e-6;
                        break;
                    case Coroutine.Wait.Async:
                        ready = co._async.isDone;
                        break;
                    default:
                        ready = true;
                        break;
                }
                if (ready)
                {
                    co._wait = Coroutine.Wait.None;
                    Resume(co);
                }
            }
            _coroutines.RemoveAll(c => c._done);
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay) =>
            _destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time._time + Math.Max(0f, delay)));

        private static void RunDestroys()
        {
            var due = _destroyQueue.Where(p => p.Value <= Time._time + 1e-6).ToList();
            _destroyQueue.RemoveAll(p => due.Contains(p));
            foreach (var pair in due)
            {
                if (Object.IsAlive(pair.Key))
                {
                    DestroyNow(pair.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    Deactivate(c);
                    if (c._awoken)
                    {
                        Send(c, "OnDestroy");
                    }
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, co => true);
                    }
                    c._gameObject._components.Remove(c);
                    c._destroyed = true;
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var subtree = new List<GameObject>();
            Collect(root, subtree);
            foreach (var go in subtree)
            {
                foreach (var c in go._components.ToArray())
                {
                    Deactivate(c);
                }
            }
            root._transform._parent?._children.Remove(root._transform);
            root._transform._parent = null;
            foreach (var go in subtree)
            {
                foreach (var c in go._components.ToArray())
                {
                    if (c._awoken && !c._destroyed)
                    {
                        Send(c, "OnDestroy");
                    }
                }
                StopCoroutinesOf(go);
                foreach (var c in go._components)
                {
                    c._destroyed = true;
                }
                go._destroyed = true;
                Objects.Remove(go);
            }
        }

        #endregion

        #region Frame loop

        internal static void Step(Action frameStarted)
        {
            // The frame time is used as it comes, with no clamp here, whereas Unity caps
            // Time.deltaTime at Time.maximumDeltaTime, which also limits how many FixedUpdate
            // steps the loop below runs after one long frame.
            var dt = EngineHost.FrameTime;
            Time._frameCount++;
            Time._unscaledDeltaTime = dt;
            Time._unscaledTime += dt;
            Time._deltaTime = dt * Time.timeScale;
            Time._time += Time._deltaTime;

            frameStarted();
            RunStarts();
            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-6)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixedUpdate = true;
                try
                {
                    SendToRunning("FixedUpdate");
                    RunCoroutines(Coroutine.Wait.FixedUpdate);
                }
                finally
                {
                    Time._inFixedUpdate = false;
                }
            }
            RunStarts();
            SendToRunning("Update");
            RunCoroutines(Coroutine.Wait.Frame, Coroutine.Wait.Seconds, Coroutine.Wait.Async);
            SendToRunning("LateUpdate");
            RunCoroutines(Coroutine.Wait.EndOfFrame);
            // Pending destroys run after the end-of-frame coroutines, so those coroutines still
            // see an object destroyed this frame as alive; Unity destroys before rendering and
            // resumes WaitForEndOfFrame after rendering, so there the object is already gone.
            RunDestroys();
            if (_quitRequested)
            {
                Quit();
            }
        }

        internal static void RequestQuit() => _quitRequested = true;

        internal static void Quit()
        {
            if (_quitDone)
            {
                return;
            }
            _quitDone = true;
            SendToAll("OnApplicationQuit");
            foreach (var go in Objects.ToArray())
            {
                if (Object.IsAlive(go) && go._transform._parent == null)
                {
                    DestroyGameObject(go);
                }
            }
        }

        internal static void Reset()
        {
            foreach (var go in Objects.ToArray())
            {
                if (Object.IsAlive(go) && go._transform._parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            Objects.Clear();
            _startQueue.Clear();
            _destroyQueue.Clear();
            _coroutines.Clear();
            _tick = 0;
            _quitRequested = false;
            _quitDone = false;
            _loading = false;
            Time.Reset();
        }

        #endregion
    }
}
