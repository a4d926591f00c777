// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    // The one scene the host builds; objects marked DontDestroyOnLoad are not among its roots, as in Unity.
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool isLoaded => name != null;

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            GetRootGameObjects(roots);
            return roots.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (!isLoaded)
            {
                return;
            }
            foreach (var go in Engine.Objects)
            {
                if (!go._destroyed && !go._dontDestroyOnLoad && go.transform.parent == null)
                {
                    rootGameObjects.Add(go);
                }
            }
        }
    }
}
