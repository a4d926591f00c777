/*
 * Keeps the game's persistent stats in one shared dictionary and mirrors them to ObscuredPrefs
 * under the same keys. Initialize must run before any other call: it loads each key that already
 * has a saved value, writes defaults for the rest, hooks the pause and quit events and starts a
 * periodic save coroutine. Get and Set delegate to the stat objects, which raise IsDirty on
 * change. SaveDirtyStats writes only dirty stats and clears their flags, running on the timer, on
 * pause and on quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Game.Scripts.Controllers;
using Dranolio.Plugins.DraneVel.Models;
using RocketCoroutine;
using UnityEngine;

namespace Dranolio.Plugins.DraneVel
{
    public static class PlayerStats
    {
        private static readonly RocketLog.RocLog Log = new RocketLog.RocLog(nameof(PlayerStats), RocketLog.DebugLevels.Info);
        /// <summary>
        /// The dictionary passed to Initialize, held by reference, so the caller's dictionary also
        /// sees entries replaced during loading.
        /// </summary>
        private static Dictionary<string, BaseStat> _stats;

        public static void Initialize(Dictionary<string, BaseStat> stats)
        {
            _stats = stats;

            // An index loop is used because the body replaces values in the dictionary, which
            // would invalidate a foreach enumerator.
            for (var i = 0; i < stats.Keys.Count; i++)
            {
                var statKey = stats.ElementAt(i).Key;
                var stat = stats[statKey];
                // A key with no saved value has its default written now, so the next launch takes
                // the loading branch.
                if (!ObscuredPrefs.HasKey(statKey))
                {
                    SaveToPlayerPrefs(statKey, stat.GetStatType());
                }
                else
                {
                    PopulateFromPlayerPrefs(statKey);
                }
            }

            GameController.PauseStateChanged += OnPauseStateChanged;
            GameController.ApplicationQuit += OnAppQuit;

            // The coroutine saves at once and then every 15 seconds of real time.
            CoroutineController.StartCoroutine(SavePlayerStatsCoroutine(15), false, null);
        }

        /// <summary>
        /// Loads the saved value for one key and installs it according to the stat's declared type.
        /// Number, string, bool and date stats are replaced by new objects, so handlers on the old
        /// object's Changed event do not carry over. List and dict stats are rebuilt in place
        /// through Reconstruct. Any other type throws.
        /// </summary>
        private static void PopulateFromPlayerPrefs(string statKey)
        {
            var type = _stats[statKey].GetStatType();
            Log.Debug($"Populating {statKey}");

            if (type == typeof(int))
            {
                var value = LoadValueFromPlayerPrefs<int>(statKey);
                var intStat = (IntStat) _stats[statKey];
                // Keeps the default's Min and Max; the loaded value goes through the constructor,
                // which does not clamp it.
                _stats[statKey] = new IntStat(intStat.Min, intStat.Max, value);
                Log.Debug($"Value {value} with Key {statKey} Loaded", "PopulateFromPlayerPrefs");
                return;
            }

            if (type == typeof(float))
            {
                var value = LoadValueFromPlayerPrefs<float>(statKey);
                var floatStat = (FloatStat) _stats[statKey];
                _stats[statKey] = new FloatStat(floatStat.Min, floatStat.Max, value);
                Log.Debug($"Value {value} with Key {statKey} Loaded", "PopulateFromPlayerPrefs");
                return;
            }

            if (type == typeof(string))
            {
                var value = LoadValueFromPlayerPrefs<string>(statKey);
                _stats[statKey] = new StringStat(value);
                Log.Debug($"Value {value} with Key {statKey} Loaded", "PopulateFromPlayerPrefs");
                return;
            }

            // Collection stats are saved as JSON strings and cast to StringStat, which both
            // ListStat and DictStat extend.
            if (type.Name.Contains("ObservableList") || type.Name.Contains("ObservableDict") ||
                type == typeof(IObservableModel))
            {
                var value = LoadValueFromPlayerPrefs<string>(statKey);
                var stringStat = (StringStat) _stats[statKey];
                stringStat.Reconstruct(value);
                Log.Debug($"Value {value} with Key {statKey} Loaded", "PopulateFromPlayerPrefs");
                return;
            }

            if (type == typeof(bool))
            {
                var value = LoadValueFromPlayerPrefs<bool>(statKey);
                _stats[statKey] = new BoolStat(value);
                Log.Debug($"Value {value} with Key {statKey} Loaded", "PopulateFromPlayerPrefs");
                return;
            }

            if (type == typeof(long))
            {
                var value = LoadValueFromPlayerPrefs<long>(statKey);
                var longStat = (LongStat) _stats[statKey];
                _stats[statKey] = new LongStat(longStat.Min, longStat.Max, value);
                Log.Debug($"Value {value} with key {statKey} Loaded", "PopulateFromPlayerPrefs");
                return;
            }

            if (type == typeof(DateTime))
            {
                // Dates are saved as a long, matching the tick count SaveToPlayerPrefs writes.
                var value = LoadValueFromPlayerPrefs<long>(statKey);
                DateTime newDate;
                // newDate is used only for the log line; if the long is not a valid tick count the
                // constructor throws and the value is read as DateTime binary form instead.
                try
                {
                    newDate = new DateTime(value);
                }
                catch (Exception)
                {
                    Log.Debug("Incoming value was saved as Binary", "PopulateFromPlayerPrefs");
                    newDate = DateTime.FromBinary(value);
                }

                _stats[statKey] = new DateStat(value);
                // Formatting failures are caught, so a culture problem produces a warning instead
                // of stopping the load.
                try
                {
                    Log.Debug($"Value {newDate.ToString("G", System.Globalization.CultureInfo.InvariantCulture)} with key {statKey} Loaded", "PopulateFromPlayerPrefs");
                }
                catch
                {
                    Log.Warning($"{statKey} can not be represented as string with current language info. Culture: {System.Globalization.CultureInfo.CurrentCulture.Name}");
                }
                return;
            }

            throw new InvalidCastException($"Wrong Type {type.Name} in default player data dictionary ");
        }

        public static bool HasStat(string statKey)
        {
            return _stats.ContainsKey(statKey);
        }

        /// <summary>
        /// Any failure, including a type mismatch raised by the stat's Get, is logged with the
        /// missing-key message and then rethrown.
        /// </summary>
        public static T Get<T>(string statKey)
        {
            try
            {
                return _stats[statKey].Get<T>();
            }
            catch (Exception)
            {
                Log.Error($"{statKey} does NOT exist in DefaultPlayerStats.");
                throw;
            }
        }

        /// <summary>
        /// Only int, float and long have bounds; the stat must be the matching class or the cast
        /// throws InvalidCastException, and any other T throws CustomStatException.
        /// </summary>
        public static T GetMin<T>(string statKey)
        {
            if (typeof(T) == typeof(int)) return (T) Convert.ChangeType((int) ((IntStat) _stats[statKey]).Min, typeof(T));
            if (typeof(T) == typeof(float)) return (T) Convert.ChangeType((float) ((FloatStat) _stats[statKey]).Min, typeof(T));
            if (typeof(T) == typeof(long)) return (T) Convert.ChangeType((long) ((LongStat) _stats[statKey]).Min, typeof(T));
            throw new CustomStatException(typeof(T));
        }

        public static T GetMax<T>(string statKey)
        {
            if (typeof(T) == typeof(int)) return (T) Convert.ChangeType((int) ((IntStat) _stats[statKey]).Max, typeof(T));
            if (typeof(T) == typeof(float)) return (T) Convert.ChangeType((float) ((FloatStat) _stats[statKey]).Max, typeof(T));
            if (typeof(T) == typeof(long)) return (T) Convert.ChangeType((long) ((LongStat) _stats[statKey]).Max, typeof(T));
            throw new CustomStatException(typeof(T));
        }

        /// <summary>
        /// The stat's bool result is discarded, and failures are logged and rethrown as in Get.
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

        /// <summary>
        /// Maps T to the matching ObscuredPrefs getter; dates are read through T of long.
        /// </summary>
        private static T LoadValueFromPlayerPrefs<T>(string statKey)
        {
            if (typeof(T) == typeof(int)) return (T) Convert.ChangeType(ObscuredPrefs.GetInt(statKey), typeof(T));
            if (typeof(T) == typeof(float)) return (T) Convert.ChangeType(ObscuredPrefs.GetFloat(statKey), typeof(T));
            if (typeof(T) == typeof(string)) return (T) Convert.ChangeType(ObscuredPrefs.GetString(statKey), typeof(T));
            if (typeof(T) == typeof(bool)) return (T) Convert.ChangeType(ObscuredPrefs.GetBool(statKey), typeof(T));
            if (typeof(T) == typeof(long)) return (T) Convert.ChangeType(ObscuredPrefs.GetLong(statKey), typeof(T));

            throw new InvalidCastException();
        }

        /// <summary>
        /// Writes the stat's current value under its key, choosing the setter from the type passed
        /// in.
        /// </summary>
        private static void SaveToPlayerPrefs(string statKey, Type type)
        {
            if (type == typeof(int))
            {
                ObscuredPrefs.SetInt(statKey, Get<int>(statKey));
                Log.Debug($"Value {Get<int>(statKey)} with Key {statKey} Saved", "SaveToPlayerPrefs");
            }
            else if (type == typeof(float))
            {
                ObscuredPrefs.SetFloat(statKey, Get<float>(statKey));
                Log.Debug($"Value {Get<float>(statKey)} with Key {statKey} Saved", "SaveToPlayerPrefs");
            }
            else if (type == typeof(string))
            {
                ObscuredPrefs.SetString(statKey, Get<string>(statKey));
                Log.Debug($"Value {Get<string>(statKey)} with Key {statKey} Saved", "SaveToPlayerPrefs");
            }
            else if (type.Name.Contains("ObservableList") || type.Name.Contains("ObservableDict") ||
                     type == typeof(IObservableModel))
            {
                // Collection stats store the JSON held in Current, with no log line.
                if (_stats[statKey] is StringStat stringStat) ObscuredPrefs.SetString(statKey, stringStat.Current);
            }
            else if (type == typeof(bool))
            {
                ObscuredPrefs.SetBool(statKey, Get<bool>(statKey));
                Log.Debug($"Value {Get<bool>(statKey)} with Key {statKey} Saved", "SaveToPlayerPrefs");
            }
            else if (type == typeof(long))
            {
                ObscuredPrefs.SetLong(statKey, Get<long>(statKey));
                Log.Debug($"Value {Get<long>(statKey)} with Key {statKey} Saved", "SaveToPlayerPrefs");
            }
            else if (_stats[statKey].GetStatType() == typeof(DateTime))
            {
                // Saving the ticks as a long lets PopulateFromPlayerPrefs read the value back with
                // GetLong.
                ObscuredPrefs.SetLong(statKey, Get<DateTime>(statKey).Ticks);
                try
                {
                    Log.Debug($"Value {Get<DateTime>(statKey).ToString("G", System.Globalization.CultureInfo.InvariantCulture)} with Key {statKey} Saved", "SaveToPlayerPrefs");
                }
                catch
                {
                    Log.Warning($"{statKey} can not be represented as string with current language info. Culture: {System.Globalization.CultureInfo.CurrentCulture.Name}");
                }
            }

            else
            {
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// WaitForSecondsRealtime ignores Time.timeScale, so saving continues while game time is
        /// stopped; the loop ends only when the coroutine is stopped.
        /// </summary>
        private static IEnumerator SavePlayerStatsCoroutine(int waitTime)
        {
            while (true)
            {
                SaveDirtyStats();
                yield return new WaitForSecondsRealtime(waitTime);
            }
        }

        /// <summary>
        /// Requires Initialize to have run first, since it walks _stats.
        /// </summary>
        public static void SaveDirtyStats()
        {
            foreach (var statData in _stats)
            {
                if (!statData.Value.IsDirty) continue;
                SaveToPlayerPrefs(statData.Key, statData.Value.GetStatType());
                // The flag is cleared after writing, so a stat changed again later is saved on the
                // next pass; setting false does not raise Changed.
                statData.Value.IsDirty = false;
                Log.Debug($" {statData.Key} stat saved as {statData.Value.GetStatType()}", "SaveTimerCoroutine");
            }
        }

        private static void OnAppQuit()
        {
            SaveDirtyStats();
        }

        /// <summary>
        /// Only entering pause saves; resuming does nothing.
        /// </summary>
        private static void OnPauseStateChanged(bool isPaused)
        {
            if (isPaused)
            {
                SaveDirtyStats();
            }
        }
    }
}
