// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c._root == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c._methodName == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
