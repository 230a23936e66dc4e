using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new engine over its own, empty PlayerPrefs file.
public static class Fresh
{
    public static string Start()
    {
        // A new folder per test, so no test reads prefs or gpgs data left by another. Tests run
        // one at a time because these env vars, Console.Out and engine state are shared by the
        // whole process.
        string dir = Path.Combine(Path.GetTempPath(), "heli-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Set before Engine.Reset, so the reset engine finds the new paths.
        Environment.SetEnvironmentVariable("HELI_PREFS", Path.Combine(dir, "prefs.txt"));
        Environment.SetEnvironmentVariable("HELI_GPGS", Path.Combine(dir, "gpgs.txt"));
        Engine.Reset();
        return dir;
    }

    // Runs the host on the typed input from the named scene; returns what it printed.
    public static string Play(string scene, string input, out int code)
    {
        StringWriter output = new StringWriter();
        code = Program.Run(scene, new StringReader(input), output);
        return output.ToString();
    }

    // What the action wrote to the console (Debug.Log, the ad and store events).
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Step();
    }
}
