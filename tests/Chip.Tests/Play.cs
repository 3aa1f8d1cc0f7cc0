using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds a scene with the start's scene builder and plays input lines in it, as the program does.
public static class Play
{
    public static string Game(string lines, string dataPath = null)
    {
        // Without a given path, each start gets a new temp folder, so saves never carry over
        // between tests.
        Application.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("chip").FullName;
        return Logged(() =>
        {
            Scenes.Game();
            Player.Run(new StringReader(lines));
        });
    }

    public static string Editor(string lines)
    {
        return Logged(() =>
        {
            Scenes.Editor();
            Player.Run(new StringReader(lines));
        });
    }

    // More lines in the scene already running.
    public static string Lines(string lines)
    {
        // Unlike Run, this adds no first frame and does not stop after a quit; each line still
        // brings its own frames.
        return Logged(() => Array.ForEach(lines.Split('\n'), Player.Apply));
    }

    public static string Logged(Action play)
    {
        var log = new StringWriter();
        var console = Console.Out;
        // The console is restored in finally, so a failing play cannot leave later output
        // captured.
        Console.SetOut(log);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
