/*
 * Each start wraps the IEnumerator in a Routine record held in _routines, and a Run coroutine on
 * the single hidden instance steps it by hand so that exceptions are caught and logged. A keyed
 * routine waits until it is the first entry with its key in the list, and entries leave the list
 * only through End, which also fires the Finished callback at most once. A stop flags the record,
 * halts Unity's coroutine and calls End; Run checks the flag after each step. The delayed-action
 * helpers only build small iterators and pass them to Begin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RocketLog;
using UnityEngine;

namespace RocketCoroutine
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on a hidden object that survives scene changes.
    /// Coroutines started with a key run one at a time in start order; a later one waits for the earlier ones.
    /// newCoroutine is kept for the callers: every call runs in a coroutine of its own here.
    /// </summary>
    public class CoroutineController : MonoBehaviour
    {
        /// <summary>
        /// One started enumerator; while it is in _routines it is either waiting for its key or
        /// running.
        /// </summary>
        private class Routine
        {
            public IEnumerator Enumerator;
            public string Key;
            public Action<bool> Finished;
            /// <summary>
            /// Unity's handle, stored by Begin after the first synchronous step; null until then.
            /// </summary>
            public Coroutine Coroutine;
            /// <summary>
            /// Set by Stop, so Run exits even when the stop happened inside the enumerator's own
            /// MoveNext.
            /// </summary>
            public bool Stopped;
        }

        private static readonly RocLog Log = new RocLog(nameof(CoroutineController));
        private static CoroutineController _instance;

        private readonly List<Routine> _routines = new List<Routine>();

        private static CoroutineController Instance
        {
            get
            {
                // Also true after Unity has destroyed the holder, so a new one is made. Query and
                // stop methods read _instance directly, so they never create the holder.
                if (_instance == null)
                {
                    var holder = new GameObject(nameof(CoroutineController));
                    holder.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<CoroutineController>();
                }

                return _instance;
            }
        }

        #region Start and stop

        /// <summary>
        /// new hides MonoBehaviour.StartCoroutine, so calls on the class go to these static forms.
        /// </summary>
        public new static void StartCoroutine(IEnumerator routine)
        {
            Instance.Begin(routine, null, null);
        }

        public static void StartCoroutine(IEnumerator routine, string key)
        {
            Instance.Begin(routine, key, null);
        }

        /// <param name="finished">Called with true when the coroutine was stopped (or failed), false when it ran to its end.</param>
        public static void StartCoroutine(IEnumerator routine, bool newCoroutine, Action<bool> finished = null)
        {
            Instance.Begin(routine, null, finished);
        }

        public new static void StopCoroutine(IEnumerator routine)
        {
            if (routine == null || _instance == null)
            {
                return;
            }

            // Matches by reference, so only that exact enumerator instance is stopped.
            _instance.Stop(r => r.Enumerator == routine);
        }

        public new static void StopCoroutine(string key)
        {
            if (key == null || _instance == null)
            {
                return;
            }

            // Stops every routine with the key, both the running one and those still waiting
            // behind it.
            _instance.Stop(r => r.Key == key);
        }

        /// <summary>
        /// True while a coroutine of the same iterator method runs (a fresh enumerator of that method matches too).
        /// </summary>
        public static bool IsCoroutineRunning(IEnumerator routine)
        {
            // Also true for a routine that is still waiting behind earlier ones with its key.
            return routine != null && _instance != null &&
                   _instance._routines.Exists(r => r.Enumerator == routine || r.Enumerator.GetType() == routine.GetType());
        }

        public static bool IsCoroutineRunning(string key)
        {
            return key != null && _instance != null && _instance._routines.Exists(r => r.Key == key);
        }

        #endregion

        #region Delayed actions

        public static void DoAfterFixedUpdate(Action action, string key = null, bool waitOneFrame = false,
            bool newCoroutine = false)
        {
            // The action runs after the next physics step, or one frame later when waitOneFrame is
            // set; with a key it queues behind earlier routines of that key.
            Instance.Begin(AfterFixedUpdate(action, waitOneFrame), key, null);
        }

        /// <param name="overrideRunning">When a coroutine with the key runs: true stops it, false waits for it.</param>
        public static void DoAfterGivenTime(float seconds, Action action, string key = null, bool overrideRunning = true,
            bool newCoroutine = false)
        {
            // With a null key StopCoroutine returns at once, so nothing is stopped. Example: two
            // calls with 2 seconds and key "k": with override the first is stopped and only the
            // second action runs, 2 s after its call; without override the second waits for the
            // first, and its 2 s wait only starts then, about 4 s after the first call.
            if (overrideRunning)
            {
                StopCoroutine(key);
            }

            Instance.Begin(AfterTime(seconds, action), key, null);
        }

        public static void DoAfterCondition(Func<bool> condition, Action action, string key = null)
        {
            Instance.Begin(AfterCondition(condition, action), key, null);
        }

        private static IEnumerator AfterFixedUpdate(Action action, bool waitOneFrame)
        {
            yield return new WaitForFixedUpdate();
            if (waitOneFrame)
            {
                yield return null;
            }

            action?.Invoke();
        }

        private static IEnumerator AfterTime(float seconds, Action action)
        {
            // WaitForSeconds counts scaled game time, so Time.timeScale stretches or pauses the
            // delay.
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }

        private static IEnumerator AfterCondition(Func<bool> condition, Action action)
        {
            // The first check runs during Begin's synchronous step, so an already true condition
            // runs the action before DoAfterCondition returns; a null or throwing condition is
            // caught and logged by Run.
            while (!condition())
            {
                yield return null;
            }

            action?.Invoke();
        }

        #endregion

        #region Runner

        private void Begin(IEnumerator enumerator, string key, Action<bool> finished)
        {
            // A null enumerator is ignored and gets no Finished call.
            if (enumerator == null)
            {
                return;
            }

            var routine = new Routine { Enumerator = enumerator, Key = key, Finished = finished };
            _routines.Add(routine);
            // Unity runs Run up to its first yield inside this call, so the routine may already
            // have ended or been stopped when this returns; the handle is kept only for a routine
            // that is still listed.
            var coroutine = base.StartCoroutine(Run(routine));
            if (!routine.Stopped && _routines.Contains(routine))
            {
                routine.Coroutine = coroutine;
            }
        }

        private IEnumerator Run(Routine routine)
        {
            // Find returns the first listed routine with the key, and Begin appends, so keyed
            // routines run in start order; a later one yields a frame at a time until End removes
            // the earlier ones.
            while (routine.Key != null && _routines.Find(r => r.Key == routine.Key) != routine)
            {
                yield return null;
            }

            while (true)
            {
                bool hasNext;
                try
                {
                    // MoveNext is called by hand because C# forbids yield return inside a try with
                    // a catch; a throw ends the routine as stopped, after logging.
                    hasNext = routine.Enumerator.MoveNext();
                }
                catch (Exception exception)
                {
                    Log.Error(exception.ToString());
                    End(routine, true);
                    yield break;
                }

                // A Stop during that step has already called End, so Run leaves without calling it
                // again.
                if (routine.Stopped)
                {
                    yield break;
                }

                if (!hasNext)
                {
                    break;
                }

                // Handing Current to Unity lets wait instructions such as WaitForSeconds work as
                // in an ordinary coroutine.
                yield return routine.Enumerator.Current;
            }

            End(routine, false);
        }

        private void Stop(Predicate<Routine> match)
        {
            // FindAll copies the matches first, so End removing entries from _routines does not
            // disturb this loop.
            foreach (var routine in _routines.FindAll(match))
            {
                routine.Stopped = true;
                // The handle is null when the stop comes during the first synchronous step in
                // Begin; the Stopped flag makes Run exit then.
                if (routine.Coroutine != null)
                {
                    base.StopCoroutine(routine.Coroutine);
                }

                End(routine, true);
            }
        }

        private void End(Routine routine, bool stopped)
        {
            // A false Remove means End already ran for this routine, which keeps Finished to a
            // single call.
            if (!_routines.Remove(routine))
            {
                return;
            }

            try
            {
                // Logged so that a throwing callback can't break out of Stop's loop or Run.
                routine.Finished?.Invoke(stopped);
            }
            catch (Exception exception)
            {
                Log.Error(exception.ToString());
            }
        }

        #endregion
    }
}
