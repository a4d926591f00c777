// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c._root == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c._methodName == methodName);
    }
}
