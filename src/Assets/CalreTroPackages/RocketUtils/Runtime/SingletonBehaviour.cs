using UnityEngine;

namespace Assets.CalreTroPackages.RocketUtils.Runtime
{
    /// <summary>
    /// One scene instance of T, reachable through Instance. Instance is looked up when first read, so other
    /// objects may read it before T's Awake ran, and subclasses that declare their own Awake still have it.
    /// Once found, the instance is kept after it is destroyed, so other objects' OnDestroy can still unsubscribe from it.
    /// </summary>
    public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance is null)
                {
                    _instance = FindObjectOfType<T>();
                }

                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }

            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
