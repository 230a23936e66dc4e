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
        string dir = Path.Combine(Path.GetTempPath(), "heli-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("HELI_PREFS", Path.Combine(dir, "prefs.txt"));
        Environment.SetEnvironmentVariable("HELI_GPGS", Path.Combine(dir, "gpgs.txt"));
        Engine.Reset();
        return dir;
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Step();
    }
}
