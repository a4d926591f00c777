/*
 * Gives the same Get, Set and bounds access as PlayerStats, but over a separate dictionary with no
 * loading, saving or dirty handling. Values therefore last only as long as the stat objects in
 * that dictionary.
 */
using System;
using System.Collections.Generic;
using Dranolio.Plugins.DraneVel.Models;

namespace Dranolio.Plugins.DraneVel
{
    /// <summary>
    ///     Temporary stats that are saved and loaded from memory, and not persistent across application launches
    /// </summary>
    public static class TempStats
    {
        /// <summary>
        /// Logs under the PlayerStats name, so these messages read as coming from PlayerStats.
        /// </summary>
        private static readonly RocketLog.RocLog Log = new RocketLog.RocLog(nameof(PlayerStats), RocketLog.DebugLevels.Info);
        private static Dictionary<string, BaseStat> _stats;

        /// <summary>
        /// Stores the caller's dictionary by reference; it must run before any other call.
        /// </summary>
        public static void Initialize(Dictionary<string, BaseStat> stats)
        {
            _stats = stats;
        }

        public static T Get<T>(string statKey)
        {
            // Unlike PlayerStats.Get, a missing key or type mismatch propagates without logging.
            return _stats[statKey].Get<T>();
        }

        /// <summary>
        /// Only int, float and long have bounds, and the stat must be the matching class; any other
        /// T throws InvalidCastException, not CustomStatException.
        /// </summary>
        public static T GetMin<T>(string statKey)
        {
            if (typeof(T) == typeof(int)) return (T) Convert.ChangeType(((IntStat) _stats[statKey]).Min, typeof(T));
            if (typeof(T) == typeof(float)) return (T) Convert.ChangeType(((FloatStat) _stats[statKey]).Min, typeof(T));
            if (typeof(T) == typeof(long)) return (T) Convert.ChangeType(((LongStat) _stats[statKey]).Min, typeof(T));
            throw new InvalidCastException();
        }

        public static T GetMax<T>(string statKey)
        {
            if (typeof(T) == typeof(int)) return (T) Convert.ChangeType(((IntStat) _stats[statKey]).Max, typeof(T));
            if (typeof(T) == typeof(float)) return (T) Convert.ChangeType(((FloatStat) _stats[statKey]).Max, typeof(T));
            if (typeof(T) == typeof(long)) return (T) Convert.ChangeType(((LongStat) _stats[statKey]).Max, typeof(T));
            throw new InvalidCastException();
        }

        /// <summary>
        /// The stat's bool result is discarded; any failure, including a type mismatch, is logged
        /// as a missing key and rethrown.
        /// </summary>
        public static void Set<T>(string statKey, T value)
        {
            try
            {
                _stats[statKey].Set(value);
            }
            catch (Exception)
            {
                Log.Error($"{statKey} does NOT exist in DefaultPlayerStats.");
                throw;
            }
        }
    }
}
