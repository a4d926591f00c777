/*
 * Scales a transform once in Awake so that it fits the camera's aspect ratio relative to a
 * reference ratio, then marks itself configured and raises Configured. Code that needs the final
 * scale calls DoAfterConfigure. After Awake, DoAfterConfigure runs the action immediately; before
 * it, the action waits for the event and its handler removes itself after one use.
 */
using System;
using UnityEngine;

namespace RalriNex.Behaviours
{
    public class GameObjectScalerByAspectRatio : MonoBehaviour
    {
        public Vector2 ReferenseAspectRatio;
        [Tooltip("Width to Height"), Range(0, 1)]
        public float Match;
        [SerializeField] private Transform _transform;
        [SerializeField] private Camera _camera;

        private Vector3 _defaultScale;

        private bool _configured;

        public event Action Configured;

        private void Awake()
        {
            // Captures the authored scale before any change, so ApplyScale always scales from it.
            _defaultScale = new Vector3(_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);

            if (_camera == null)
            {
                _camera = Camera.main;
            }

            ApplyScale();

            _configured = true;
            Configured?.Invoke();
        }

        private void ApplyScale()
        {
            // Example: a 9:16 reference (0.5625) on a camera with aspect 0.75 gives a ratio of
            // about 1.333. With Match 0, x grows by a third and y is unchanged; with Match 1, only
            // y grows. The z scale is always left unchanged.
            var referenceAspect = ReferenseAspectRatio.x / ReferenseAspectRatio.y;

            var addX = ((_camera.aspect / referenceAspect) - 1) * (1f - Match);
            var addY = ((_camera.aspect / referenceAspect) - 1) * (Match);

            _transform.localScale = new Vector3(_defaultScale.x + (_defaultScale.x * addX), _defaultScale.y + (_defaultScale.y * addY), _defaultScale.z);
        }

        public void DoAfterConfigure(Action action)
        {
            if (_configured)
            {
                action?.Invoke();
                return;
            }

            // Declared first so the lambda can capture it and unsubscribe itself after its first
            // call.
            Action eventHandler = default;

            eventHandler = () =>
            {
                action.Invoke();

                Configured -= eventHandler;
            };

            Configured += eventHandler;
        }
    }
}
