using System;
using UnityEngine;

// The start: builds the scene named on the command line and plays it with the input lines on standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 1 && args[0] == "game")
        {
            Scenes.Game();
        }
        else if (args.Length == 1 && args[0] == "editor")
        {
            Scenes.Editor();
        }
        else
        {
            Console.WriteLine("Usage: Chip game|editor < input lines");
            return 2;
        }

        Player.Run(Console.In);
        return 0;
    }
}
