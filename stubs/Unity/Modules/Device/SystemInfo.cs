// Stand-in for the Unity engine (UnityEngine device APIs): plain, logs to stderr; see README.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel => System.Environment.MachineName;
    }
}
