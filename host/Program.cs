using System;
using UnityEngine;

namespace GameHost
{
    // The start: plays the engine host's part for the game's scripts on the engine stand-in. It reads
    // one command a line from standard input until the game quits or the input ends. An optional
    // first argument names a scene to open after the main menu, e.g. `test`.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Commands.Start(args.Length > 0 ? args[0] : null);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Commands.Run(line);
            if (Engine.QuitRequested) Console.WriteLine("quit");
        }
    }
}
