// Stand-in helper (no vendor): runs the vendor stand-ins' deferred answers on the Unity frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandInSupport
{
    internal sealed class StandInLoop : MonoBehaviour
    {
        private struct Job
        {
            public Action Action;
            public int Frame;
            public float Time;
        }

        private static StandInLoop _instance;
        private readonly List<Job> _jobs = new List<Job>();

        internal static void Post(Action action, float seconds = 0f, int frames = 1)
        {
            if (_instance == null)
            {
                var host = new GameObject("[StandInLoop]");
                DontDestroyOnLoad(host);
                _instance = host.AddComponent<StandInLoop>();
            }

            _instance._jobs.Add(new Job
            {
                Action = action,
                Frame = UnityEngine.Time.frameCount + Math.Max(frames, 1),
                Time = UnityEngine.Time.unscaledTime + seconds
            });
        }

        private void Update()
        {
            for (var i = 0; i < _jobs.Count; i++)
            {
                var job = _jobs[i];
                if (job.Frame > UnityEngine.Time.frameCount || job.Time > UnityEngine.Time.unscaledTime)
                {
                    continue;
                }

                _jobs.RemoveAt(i--);
                try
                {
                    job.Action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
