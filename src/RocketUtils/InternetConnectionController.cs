/*
 * Reads reachability from Unity's Application.internetReachability. Initialize starts one keyed
 * watch coroutine on CoroutineController, which compares the value once a frame and raises
 * StatusChanged with the new value when it changes. DoAfterConnectionAvailable hands a condition
 * to CoroutineController, so the action runs during that call when the device is already
 * reachable.
 */
using System;
using System.Collections;
using RocketCoroutine;
using UnityEngine;

namespace RocketUtils
{
    /// <summary>
    /// The device's internet reachability; once initialized, watches it each frame and tells when it changes.
    /// </summary>
    public static class InternetConnectionController
    {
        private const string WatchRoutineKey = "InternetConnectionWatch";

        public static event Action<bool> StatusChanged;

        public static bool HasConnection => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Initialize()
        {
            // The key check makes repeated Initialize calls start no second watcher.
            if (!CoroutineController.IsCoroutineRunning(WatchRoutineKey))
            {
                CoroutineController.StartCoroutine(WatchRoutine(), WatchRoutineKey);
            }
        }

        public static void DoAfterConnectionAvailable(Action action)
        {
            CoroutineController.DoAfterCondition(() => HasConnection, action);
        }

        private static IEnumerator WatchRoutine()
        {
            // The value at start is taken as the baseline, so no event is raised for it; only
            // later changes are reported.
            var status = HasConnection;
            while (true)
            {
                yield return null;
                if (HasConnection != status)
                {
                    status = HasConnection;
                    StatusChanged?.Invoke(status);
                }
            }
        }
    }
}
