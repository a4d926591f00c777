/*
 * Each public method passes its level to Write, which drops messages below the logger's threshold
 * and writes the rest with the logger name and, when given, the method name in front.
 */
using System;

namespace RocketLog
{
    /// <summary>
    /// Named logger: writes "[name] message" lines to standard error for messages at or above its level.
    /// </summary>
    public class RocLog
    {
        private readonly string _name;
        private readonly DebugLevels _level;

        /// <summary>
        /// Defaults to an Info threshold, so Debug messages are dropped.
        /// </summary>
        public RocLog(string name) : this(name, DebugLevels.Info)
        {
        }

        public RocLog(string name, DebugLevels level)
        {
            _name = name;
            _level = level;
        }

        public void Debug(string message, string method = null)
        {
            Write(DebugLevels.Debug, message, method);
        }

        public void Info(string message, string method = null)
        {
            Write(DebugLevels.Info, message, method);
        }

        public void Warning(string message, string method = null)
        {
            Write(DebugLevels.Warning, message, method);
        }

        public void Error(string message, string method = null)
        {
            Write(DebugLevels.Error, message, method);
        }

        private void Write(DebugLevels level, string message, string method)
        {
            // Compares DebugLevels by value; a None threshold silences every message, whatever its
            // level.
            if (_level == DebugLevels.None || level < _level)
            {
                return;
            }

            // Example: name "Net", method "Load", message "failed" gives "[Net] Load: failed";
            // without a method it gives "[Net] failed".
            Console.Error.WriteLine(method == null ? $"[{_name}] {message}" : $"[{_name}] {method}: {message}");
        }
    }
}
