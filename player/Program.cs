// The player: Unity's part for the game. It loads the scene "dodge-play", runs frames of game time and takes
// typed commands (see Commands) until quit, Application.Quit or the end of input.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            Scene.Register();
            Engine.LoadScene(Scene.Name);
            var commands = new Commands(Console.Out);
            commands.Wait(Commands.FrameTime);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && commands.Run(line)) { }
            PlayerPrefs.Save();
        }
    }
}
