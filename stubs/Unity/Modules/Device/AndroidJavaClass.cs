// Stand-in for the Unity engine (UnityEngine device APIs): plain, logs to stderr; see README.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
