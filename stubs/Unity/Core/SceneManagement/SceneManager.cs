// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCount => 1;

        public static Scene GetActiveScene() => new Scene("Game");

        public static Scene GetSceneAt(int index)
        {
            if (index != 0)
            {
                throw new System.ArgumentException("Invalid scene index");
            }
            return GetActiveScene();
        }
    }
}
