// The player: Unity's part for the game. It loads the scene "dodge-play", runs frames of game time and takes
// typed commands (see Commands) until quit, Application.Quit or the end of input.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            Commands commands = Start(Console.Out);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && commands.Run(line)) { }
            PlayerPrefs.Save();
        }

        /// <summary>Unity's start: the scene loaded and its first frame run; gives the commands that play it.</summary>
        public static Commands Start(TextWriter output)
        {
            Scene.Register();
            Engine.LoadScene(Scene.Name);
            var commands = new Commands(output);
            commands.Wait(Commands.FrameTime);
            return commands;
        }
    }
}
