// The start: does Unity's part for the game (builds the scene, runs the frame loop, takes typed commands, prints the screen).
using System;
using System.Globalization;
using System.IO;
using Play.Scene;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Options are read in pairs. A trailing option with no value is ignored, since i + 1
            // must stay inside args.
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data":
                        EngineHost.DataPath = Path.GetFullPath(args[i + 1]);
                        break;
                    case "--server":
                        SceneBuilder.ServerUrl = args[i + 1];
                        break;
                    case "--seed":
                        // The seed is set before the scene is built, so everything built
                        // afterwards draws from the seeded generator.
                        UnityEngine.Random.InitState(int.Parse(args[i + 1], CultureInfo.InvariantCulture));
                        break;
                    default:
                        // Any other flag prints usage and exits with 2 before anything is built.
                        Console.Error.WriteLine("usage: Play [--data DIR] [--server URL] [--seed N]");
                        return 2;
                }
            }
            Directory.CreateDirectory(EngineHost.DataPath);
            // UTF-8 output keeps non-ASCII labels, such as the power-up texts, readable in show.
            Console.OutputEncoding = System.Text.Encoding.UTF8;

            SceneBuilder.Build();
            // One frame runs before the first command is read.
            EngineHost.Step();
            var commands = new Commands(Console.Out);
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and # comments are skipped with no echo and no Step.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (!commands.Run(line))
                {
                    break;
                }
                // A Step follows every command that doesn't quit, including those that failed.
                EngineHost.Step();
            }
            // This is reached on quit, at end of input or when the game requests quit; each way
            // returns 0.
            EngineHost.Quit();
            return 0;
        }
    }
}
