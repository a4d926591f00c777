/*
 * Stores the last t and forwards each new t, with its change since the previous call, to a
 * serialized IAnimatable, snapping fully on or off at Awake and on SetActive.
 */
using System;
using UnityEngine;

namespace Game.Scripts.Utility.Interpolation
{
    public class InterpolationAnimator : MonoBehaviour
    {
        [SerializeReference] private IAnimatable _animatable;
        [SerializeField] private bool _active;
        private float _t;
        public float T => _t;
        [NonSerialized, Range(0, 1f)]
        public float RuntimeTest;

        private RocketLog.RocLog Log = new RocketLog.RocLog("InterpolationAnimator", RocketLog.DebugLevels.Info);

        private void Test()
        {
            Animate(RuntimeTest);
        }

        private void Awake()
        {
            Initialize();
        }

        public void SetActive(bool state)
        {
            _active = state;
            Initialize();
        }

        /// <summary>
        /// delta is taken before _t is updated, so it is the signed step from the previous call;
        /// repeating the same t gives 0.
        /// </summary>
        public void Animate(float t)
        {
            var delta = t - _t;
            _t = t;
            Log.Debug($"gameObject: {gameObject.name}, t: {_t}, d: {delta}");
            _animatable.Animate(t, delta);
        }

        private void Initialize()
        {
            RuntimeTest = _t;
            if (_active)
            {
                Animate(1);
                _t = 1;
                return;
            }

            // Setting _t to 1 first gives Animate(0) a delta of -1, so ButtonAnimator never skips
            // it; the active branch gets delta 0 if _t is already 1.
            _t = 1;
            Animate(0);
        }
    }
}
