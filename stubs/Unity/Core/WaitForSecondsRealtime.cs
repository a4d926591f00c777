// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_waitUntil < 0f)
                {
                    // Unlike Unity's wall clock, this deadline passes only as the host steps
                    // frames.
                    _waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                if (Time.realtimeSinceStartup < _waitUntil)
                {
                    return true;
                }
                _waitUntil = -1f;
                return false;
            }
        }

        public override void Reset() => _waitUntil = -1f;
    }
}
