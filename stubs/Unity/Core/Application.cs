// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static int targetFrameRate { get; set; } = -1;

        public static string identifier { get; set; } = "com.DefaultCompany.Game";

        public static NetworkReachability internetReachability => EngineHost.InternetReachability;

        public static void OpenURL(string url) => Console.Error.WriteLine("[Application.OpenURL] " + url);

        // Unity quits at the end of the frame; the host reads EngineHost.QuitRequested.
        public static void Quit() => Engine.RequestQuit();
    }
}
