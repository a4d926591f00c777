// DraneVel stats across a restart; the extensions, Comparer and PublisherVariable.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranolio.Plugins.DraneVel;
using Dranolio.Plugins.DraneVel.Models;
using Dranolio.Plugins.Utility;
using RalriNex.Extensions;
using RalriNex.Utility;
using RalriNex.Utility.Comparer;
using RalriNex.Utility.Comparer.Types;
using UnityEngine;

namespace Packages
{
    public static partial class Program
    {
        // The stats a game declares, with their defaults.
        public static Dictionary<string, BaseStat> DefaultStats() => new Dictionary<string, BaseStat>
        {
            { "Level", new IntStat(1, 10, 1) },
            { "Coins", new LongStat(0, long.MaxValue, 0) },
            { "Volume", new FloatStat(0, 1, 1) },
            { StatKeys.Vibration, new BoolStat(true) },
            { "Nick", new StringStat("guest") },
            { StatKeys.InitialLaunchTime, new DateStat() },
            { "Medals", new ListStat<string>("") },
            { "BestByMode", new DictStat<int, int>("") }
        };

        private static string Stats(bool player)
        {
            T Get<T>(string key) => player ? PlayerStats.Get<T>(key) : TempStats.Get<T>(key);
            var medals = new List<string>();
            foreach (var medal in Get<ObservableList<string>>("Medals"))
            {
                medals.Add(medal);
            }
            var best = new List<string>();
            foreach (var pair in Get<ObservableDict<int, int>>("BestByMode"))
            {
                best.Add(pair.Key + ": " + pair.Value);
            }
            return $"Level {Get<int>("Level")}, Coins {Get<long>("Coins")}, Volume {Get<float>("Volume")}, " +
                   $"Vibration {Get<bool>(StatKeys.Vibration)}, Nick {Get<string>("Nick")}, first launch {Get<DateTime>(StatKeys.InitialLaunchTime):yyyy-MM-dd}, " +
                   $"Medals [{string.Join(", ", medals)}], BestByMode {{{string.Join(", ", best)}}}";
        }

        // Both stores on the default stats, with values set in each (Level 40 is out of its range).
        public static void FillStats()
        {
            PlayerStats.Initialize(DefaultStats());
            TempStats.Initialize(DefaultStats());
            PlayerStats.Set("Level", 40);
            PlayerStats.Set("Coins", 12000000000L);
            PlayerStats.Set("Volume", 0.25f);
            PlayerStats.Set(StatKeys.Vibration, false);
            PlayerStats.Set("Nick", "Zed");
            PlayerStats.Set(StatKeys.InitialLaunchTime, new DateTime(2024, 5, 1));
            PlayerStats.Get<ObservableList<string>>("Medals").Add("gold");
            PlayerStats.Get<ObservableDict<int, int>>("BestByMode").Add(1, 300);
            TempStats.Set("Level", 3);
            TempStats.Set("Nick", "Ann");
            TempStats.Get<ObservableList<string>>("Medals").Add("silver");
        }

        // A new process: the engine and both stores start again.
        public static void RestartStats()
        {
            EngineHost.Reset();
            PlayerStats.Initialize(DefaultStats());
            TempStats.Initialize(DefaultStats());
        }

        private static void Stats()
        {
            FillStats();
            Print("PlayerStats: " + Stats(true));
            Print("TempStats:   " + Stats(false));
            Print($"Level was set to 40, clamped to [{PlayerStats.GetMin<int>("Level")}, {PlayerStats.GetMax<int>("Level")}]; " +
                  "changed stats are saved every 15 s (and on the game's pause and quit)");
            Run(15f);

            RestartStats();
            Print("after a restart:");
            Print("PlayerStats: " + Stats(true));
            Print("TempStats:   " + Stats(false));
        }

        private static void Utilities()
        {
            var numbers = Enumerable.Range(1, 6).ToList();
            numbers.Shuffle();
            var sum = 0;
            numbers.Invoke(n => sum += n);
            Print($"KiloFormat: {950.KiloFormat()}, {12345.KiloFormat()}, {4500000L.KiloFormat()}; Shuffle: [{string.Join(", ", numbers)}], " +
                  $"Invoke summed {sum}; GetRandomElement: {numbers.GetRandomElement()}; 1f.Dice() {1f.Dice()}, 0f.Dice() {0f.Dice()}; " +
                  $"Color.red.Alpha(0.5f) {Color.red.Alpha(0.5f)}");

            var atLeastTen = new IntComparer { _comparable = 10, CompareCondition = new ConditionComparer { CompareCondition = NumberCompareConditionType.GreaterOrEqual } };
            var lower = new FloatComparer { _comparable = 0.5f, CompareCondition = new ConditionComparer { CompareCondition = NumberCompareConditionType.Lower } };
            Print($"Comparer: 12 >= 10 {atLeastTen.Compare(12)}, 3 >= 10 {atLeastTen.Compare(3)}; 0.25 < 0.5 {lower.Compare(0.25f)}");

            var owner = new object().GetHashCode();
            var health = new PublisherFloat(owner, 100);
            var changes = new List<float>();
            health.Changed += changes.Add;
            health.Set(50, owner + 1);
            health.Set(75, owner);
            health.Value = 80;
            float plain = health;
            Print($"PublisherFloat: Set by another hash ignored, by its owner taken; Changed [{string.Join(", ", changes)}], value {plain}");
        }
    }
}
