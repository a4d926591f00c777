// Stand-in for the Unity engine (UnityEngine device APIs): plain, logs to stderr; see README.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            System.Console.Error.WriteLine("[Handheld.Vibrate]");
        }
    }
}
