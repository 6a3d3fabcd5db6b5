// A run of the player for a test: a fresh data folder, the scene loaded, the player's commands, and what it printed.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PixelDodgers.Tests
{
    public sealed class Game : IDisposable
    {
        public readonly string Data = Directory.CreateTempSubdirectory("pixeldodgers").FullName;
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        Commands commands;

        // The game's statics as a new process has them
        static readonly (FieldInfo field, object value)[] statics = typeof(EndlessDodge).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

        public Game()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
            Console.SetOut(output);
            foreach (var (field, value) in statics) field.SetValue(null, value);
            // A fixed seed makes random amounts, such as gift coins, the same every run.
            UnityEngine.Random.InitState(1);
            Start();
        }

        /// <summary>A new run of the program on the same data.</summary>
        public void Start()
        {
            Engine.Reset();
            commands = Program.Start(output);
        }

        public void Restart()
        {
            // Saved first so that the new run reads the preferences set so far.
            PlayerPrefs.Save();
            Start();
        }

        /// <summary>Runs the commands; gives what was printed meanwhile.</summary>
        public string Run(params string[] lines)
        {
            // Only the text printed after this offset is returned.
            int from = output.GetStringBuilder().Length;
            foreach (string line in lines) commands.Run(line);
            return output.ToString().Substring(from);
        }

        public string Screen() => Run("show");

        /// <summary>Taps to start on the menu's world and passes its tutorial's pages. A calm round has no fireballs,
        /// so that the character lives as long as the test needs.</summary>
        public EndlessDodge Play(int tutorialPages = 3, bool calm = false)
        {
            Run("call MainMenuUI.TapToStart", "wait 1");
            var round = Get<EndlessDodge>();
            // Spawning waits float.MaxValue seconds, so no fireballs come.
            if (calm) round.levelDifficulty.TimeBetweenSpawns = float.MaxValue;
            for (int i = 0; i < tutorialPages; i++) Run("call PopupUI.Continue", "wait 1");
            Assert.True(round.gameStarted);
            return round;
        }

        /// <summary>A calm round on the menu's world that the space laser ends; the game over screen is up.</summary>
        public EndlessDodge Die(int tutorialPages = 3)
        {
            var round = Play(tutorialPages, true);
            round.AwardLaser();
            Run("wait 8");
            return round;
        }
        public string Output => output.ToString();

        /// <summary>Runs game time until the condition holds; false when it does not within the time given.</summary>
        public bool WaitUntil(Func<bool> condition, float seconds)
        {
            // Checks every 0.1 s of game time, and once more when the time is up.
            for (float t = 0; t < seconds; t += 0.1f)
            {
                if (condition()) return true;
                commands.Wait(0.1f);
            }
            return condition();
        }
        public T Get<T>() where T : Component => (T)Commands.Find(typeof(T));
        /// <summary>
        /// Keeps the value after the first " = " of the inspect line.
        /// </summary>
        public string Inspect(string member) => Run("inspect " + member).Trim().Split(" = ", 2)[1];

        public void Dispose()
        {
            Console.SetOut(console);
            Engine.Reset();
            Directory.Delete(Data, true);
        }
    }
}
