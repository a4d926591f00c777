// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Globalization;

namespace UnityEngine
{
    // Writes to standard error; standard output belongs to the host.
    public static class Debug
    {

        public static void Log(object message) => Write("Log", message);

        public static void Log(object message, Object context) => Write("Log", message);

        public static void LogWarning(object message) => Write("Warning", message);

        public static void LogError(object message) => Write("Error", message);

        public static void LogError(object message, Object context) => Write("Error", message);

        public static void LogException(Exception exception) => Write("Exception", exception);

        public static void LogFormat(string format, params object[] args) => Write("Log", Format(format, args));

        public static void LogErrorFormat(string format, params object[] args) => Write("Error", Format(format, args));

        // Nothing is drawn here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static string Format(string format, object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

        private static void Write(string level, object message) => Console.Error.WriteLine($"[{level}] {message ?? "Null"}");
    }
}
