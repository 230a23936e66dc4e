// The start: registers a builder for every scene, loads the first scene, runs the frame loop and feeds typed commands
// (wait, press, hold, touch, click, show, quit) from standard input to the game.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Main falls back to this name when no scene argument is given, and Scenes.Register binds it
    /// to Boot.BuildBoot.
    /// </summary>
    public const string FirstScene = "boot";

    public static int Main(string[] args)
    {
        string scene = FirstScene;
        // Each argument outside a seed pair overwrites scene, so the last one wins; a trailing
        // "--seed" with no number after it becomes the scene name.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length)
                UnityEngine.Random.InitState(int.Parse(args[++i]));
            else
                scene = args[i];
        }
        return Run(scene, Console.In, Console.Out);
    }

    public static int Run(string scene, TextReader input, TextWriter output)
    {
        Engine.Reset();
        Scenes.Register();
        // Builders are registered before the first load so the named scene has one.
        SceneManager.LoadScene(scene);
        // Ten frames run before any command is read, so the first scene's start-up plays out
        // first.
        Frames(10);
        string line;
        // Reading stops at end of input, at "quit", or once the game itself asks to quit.
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            // Only spaces split words; blank lines and lines starting with # are skipped.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
                continue;
            if (w[0] == "quit")
                break;
            Engine.Guard(() => Command(w, output));
        }
        // The exit code is 1 when Engine.exceptionCount is above zero, otherwise 0.
        return Engine.exceptionCount > 0 ? 1 : 0;
    }

    static void Command(string[] w, TextWriter output)
    {
        switch (w[0])
        {
            case "wait":
                Frames(int.Parse(w[1]));
                break;
            case "press":
                Hold(w[1], 1);
                break;
            case "hold":
                Hold(w[1], int.Parse(w[2]));
                break;
            case "touch":
                // touch X Y [X2 Y2 ...] [N]: one finger per point pair, all held together (two on opposite halves = hover)
                Vector2[] points = new Vector2[(w.Length - 1) / 2];
                for (int i = 0; i < points.Length; i++)
                    points[i] = new Vector2(float.Parse(w[1 + 2 * i]), float.Parse(w[2 + 2 * i]));
                Input.SetTouches(points);
                foreach (Vector2 point in points)
                    UI.PointerDown(point);
                // A trailing count makes the word count even: "touch 10 20 30 40 5" has six words,
                // so two points are held for 5 frames; "touch 10 20" has three, so one frame.
                Frames(w.Length % 2 == 0 ? int.Parse(w[w.Length - 1]) : 1);
                Input.SetTouches();
                // Only the first point gets a pointer-up, after every finger is lifted.
                UI.PointerUp(points[0]);
                Frames(1);
                break;
            case "click":
                Button button = UI.FindButton(w[1]);
                if (button == null)
                    output.WriteLine("no active button named " + w[1]);
                else
                    button.onClick.Invoke();
                Frames(1);
                break;
            case "show":
                output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (t.enabled && !string.IsNullOrEmpty(t.text))
                        output.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
                foreach (string label in GUI.LastFrameLabels())
                    output.WriteLine("  OnGUI: " + label);
                break;
            default:
                output.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static void Hold(string name, int frames)
    {
        KeyCode key;
        // Names that parse as a KeyCode (case-sensitive, numeric values included) are held as
        // keys; any other name goes to SetButton.
        bool isKey = Enum.TryParse(name, out key);
        if (isKey)
            Input.SetKey(key, true);
        else
            Input.SetButton(name, true);
        Frames(frames);
        if (isKey)
            Input.SetKey(key, false);
        else
            Input.SetButton(name, false);
        // One more frame after the release lets scripts see the key or button go up.
        Frames(1);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Application.quitRequested; i++)
            Engine.Step();
    }
}
