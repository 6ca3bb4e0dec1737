using System;
using UnityEngine;

namespace GameHost
{
    // The start: plays the engine host's part for the game's scripts on the engine stand-in. It reads
    // one command a line from standard input until the game quits or the input ends.
    public static class Program
    {
        public static void Main()
        {
            Commands.Start();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Commands.Run(line);
            if (Engine.QuitRequested) Console.WriteLine("quit");
        }
    }
}
