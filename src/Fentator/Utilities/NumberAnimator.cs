/*
 * Moves CurrentValue linearly from where it stood at the last UpdateValue call to the target, one
 * step per Update call, over the given duration. InitializeValue jumps straight to a value without
 * animating.
 */
using UnityEngine;

namespace Fentator.Utilities
{
    public class NumberAnimator
    {
        private float _duration = 1.0f;

        private float _targetValue;
        private float _startValue;

        public float CurrentValue { get; private set; }

        public void Update()
        {
            var step = (_targetValue - _startValue) * (Time.deltaTime / _duration);
            var remaining = _targetValue - CurrentValue;
            // The step is clamped to what remains, in either direction, so the value stops exactly
            // on the target. From 0 to 100 over 0.5 s with 0.1 s frames, each frame moves about
            // 20, and the fifth frame lands on 100.
            var clampedStep = step >= 0 ? Mathf.Min(remaining, step) : Mathf.Max(remaining, step);
            CurrentValue += clampedStep;
        }

        public void InitializeValue(int value)
        {
            _targetValue = value;
            CurrentValue = value;
        }

        public void UpdateValue(int value, float duration = 0.5f)
        {
            _startValue = CurrentValue;
            _targetValue = value;
            _duration = duration;
        }
    }
}
