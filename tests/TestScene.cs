// The harness every test uses: a fresh process start (engine, data folder, the game's static state), the scene as Play
// builds it, and frames run in game time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Play;
using Play.Scene;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class TestScene
    {
        private static readonly Assembly _game = typeof(Game.Scripts.Controllers.GameController).Assembly;
        private static readonly Commands _commands = new Commands(new StringWriter(), false);

        // Starts the game on a fresh data folder; prepare runs before the scene is built (e.g. to set saved data).
        public static void Start(int seed = 1, Action prepare = null)
        {
            EngineHost.Reset();
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(EngineHost.DataPath);
            Boot(seed, prepare);
        }

        // Quits the game and starts it again on the same data folder, as a second process would.
        public static void Restart(int seed = 2, Action prepare = null)
        {
            EngineHost.Quit();
            EngineHost.Reset();
            Boot(seed, prepare);
        }

        private static void Boot(int seed, Action prepare)
        {
            ResetStatics();
            UnityEngine.Random.InitState(seed);
            prepare?.Invoke();
            SceneBuilder.Build();
            Until(() => Line("ring").Length > 0 && Line("next") != "-" && !Shown.Contains("LoadingView"));
            Run(1.1f);
        }

        // What a new process has: every static field of the game's types back to its initial value (the static
        // initializers run again; a static readonly collection is emptied in place).
        private static void ResetStatics()
        {
            var types = _game.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains("<"))
                .SelectMany(t => Bases(t)).Distinct();
            foreach (var type in types)
            {
                var rerun = type.TypeInitializer != null;
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral)
                    {
                        continue;
                    }
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                    else if (f.GetValue(null) is System.Collections.IDictionary || f.GetValue(null) is System.Collections.IList)
                    {
                        f.FieldType.GetMethod("Clear")?.Invoke(f.GetValue(null), null);
                        rerun = false;
                    }
                }
                if (rerun)
                {
                    var initializer = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
                    var il = initializer.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    initializer.Invoke(null, null);
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<Type> Bases(Type type)
        {
            for (var t = type; t != null && t.Assembly == _game && !t.ContainsGenericParameters; t = t.BaseType)
            {
                yield return t;
            }
        }

        public static void Run(float seconds) => EngineHost.Run(seconds, false);

        public static void Until(Func<bool> done, float maxSeconds = 60)
        {
            for (var frames = 0; !done(); frames++)
            {
                Assert.True(frames < maxSeconds / EngineHost.FrameTime, "timed out; screen:\n" + Shown);
                EngineHost.Step();
            }
        }

        // Runs Play's commands, one frame after each, as the start does.
        public static void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                _commands.Run(command);
                EngineHost.Step();
            }
        }

        public static string Shown => Commands.Show();

        // The rest of the screen's line that starts with "name: " ("" if none).
        public static string Line(string name) =>
            Shown.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2) ?? "";

        // What the game logs (standard error) while act runs.
        public static string Logged(Action act)
        {
            var old = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                act();
            }
            finally
            {
                Console.SetError(old);
            }
            return log.ToString();
        }

        // The screen point that aims at the given angle (degrees clockwise from the top of the ring).
        public static string Aim(float degrees)
        {
            var r = degrees * Math.PI / 180;
            return $"{540 + 400 * Math.Sin(r):0} {960 + 400 * Math.Cos(r):0}";
        }
    }
}
