// Stand-in for the Unity engine (UnityEngine particle module): plays for its duration, emits nothing; see README.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem System;

            public float duration
            {
                get => System._duration;
                set => System._duration = value;
            }

            public bool loop
            {
                get => System._loop;
                set => System._loop = value;
            }

            public ParticleSystemStopAction stopAction
            {
                get => System._stopAction;
                set => System._stopAction = value;
            }
        }

        [SerializeField] private float _duration = 5f;
        [SerializeField] private bool _loop = true;
        [SerializeField] private ParticleSystemStopAction _stopAction;
        [System.NonSerialized] private bool _playing;
        [System.NonSerialized] private float _startTime;

        public MainModule main => new MainModule { System = this };

        public bool isPlaying => _playing;

        public void Play()
        {
            _startTime = Time.time;
            if (_playing)
                return;
            _playing = true;
            EngineHost.FrameStarted += Tick;
        }

        // As Unity when the last particle has died: the stop action runs.
        public void Stop()
        {
            if (!_playing)
                return;
            _playing = false;
            EngineHost.FrameStarted -= Tick;
            if (this == null)
                return;
            if (_stopAction == ParticleSystemStopAction.Callback)
            {
                foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                    Engine.Send(behaviour, "OnParticleSystemStopped");
            }
            else if (_stopAction == ParticleSystemStopAction.Disable)
                gameObject.SetActive(false);
            else if (_stopAction == ParticleSystemStopAction.Destroy)
                Destroy(gameObject);
        }

        public void Clear()
        {
        }

        // As Unity's default play on awake: the system starts whenever its object becomes active; deactivation stops
        // it without the stop action.
        private void OnEnable()
        {
            Play();
        }

        private void OnDisable()
        {
            _playing = false;
            EngineHost.FrameStarted -= Tick;
        }

        private void Tick()
        {
            if (this == null || (!_loop && Time.time - _startTime >= _duration))
                Stop();
        }
    }
}
