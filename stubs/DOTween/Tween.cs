// Stand-in for DOTween (DG.Tweening): a tween's settings and timeline (delay, loops, ease, callbacks); the manager advances it.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has no pausing, rewinding or OnKill callback, all of which DOTween offers.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1;

        internal object Target;
        internal UpdateType UpdateType = UpdateType.Normal;
        internal bool IsIndependentUpdate;
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopType = LoopType.Restart;
        internal Ease Ease = Ease.OutQuad;
        internal bool IsRelative;
        internal bool IsSpeedBased;
        internal TweenCallback OnStartCallback;
        internal TweenCallback OnUpdateCallback;
        internal TweenCallback OnCompleteCallback;
        internal TweenCallback OnStepCompleteCallback;
        internal bool Active = true;
        internal bool IsComplete;
        internal int CreatedFrame;
        protected float Duration;

        private bool _started;
        private float _delayElapsed;
        private float _position;
        private int _completedLoops;

        protected Tween(float duration)
        {
            Duration = duration;
        }

        public void Kill(bool complete = false)
        {
            if (!Active)
            {
                return;
            }

            if (complete && !IsComplete)
            {
                StartOnce(false);
                Render(1, Loops > 0 ? Loops - 1 : 0);
                IsComplete = true;
                Invoke(OnCompleteCallback);
            }

            Active = false;
            TweenManager.Remove(this);
        }

        internal void Advance(float deltaTime)
        {
            if (Target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                Console.Error.WriteLine("DOTween: a tween's target was destroyed; the tween is killed.");
                Kill();
                return;
            }

            deltaTime *= timeScale;
            if (_delayElapsed < Delay)
            {
                _delayElapsed += deltaTime;
                if (_delayElapsed < Delay)
                {
                    return;
                }

                deltaTime = _delayElapsed - Delay;
            }

            if (!StartOnce(true))
            {
                return;
            }

            _position += deltaTime;
            var loopsBefore = _completedLoops;
            var finished = false;
            while (_position >= Duration)
            {
                _completedLoops++;
                if (Loops >= 0 && _completedLoops >= Loops)
                {
                    finished = true;
                    break;
                }

                if (Duration <= 0)
                {
                    break;
                }

                _position -= Duration;
            }

            if (finished)
            {
                Render(1, _completedLoops - 1);
            }
            else
            {
                Render(Duration > 0 ? _position / Duration : 1, _completedLoops);
            }

            Invoke(OnUpdateCallback);
            for (var i = loopsBefore; i < _completedLoops && Active; i++)
            {
                Invoke(OnStepCompleteCallback);
            }

            if (finished && Active && !IsComplete)
            {
                IsComplete = true;
                Invoke(OnCompleteCallback);
                // A finished tween is always killed here, unlike DOTween, which keeps it alive
                // after SetAutoKill(false).
                Kill();
            }
        }

        protected abstract void Startup();

        protected abstract void Apply(float easedTime);

        private bool StartOnce(bool callOnStart)
        {
            if (!_started)
            {
                _started = true;
                Startup();
                if (callOnStart)
                {
                    Invoke(OnStartCallback);
                }
            }

            return Active;
        }

        private void Render(float loopTime, int loopIndex)
        {
            var forward = LoopType != LoopType.Yoyo || loopIndex % 2 == 0;
            Apply(EaseManager.Evaluate(Ease, forward ? loopTime : 1 - loopTime));
        }

        private static void Invoke(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("DOTween: a tween callback threw: " + e);
            }
        }
    }
}
