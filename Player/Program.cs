// The start: does the Unity player's part for the boot scene. It runs the game assembly's
// [RuntimeInitializeOnLoadMethod] methods, creates the boot scene's objects (its two tagged cameras, which
// the window manager and the world look up by tag, and a GameObject with GameBoot)
// and runs frames until Application.Quit or --frames N. The game's log goes to standard output.
//   dotnet run --project Player -- [--frames N] [--set-pref KEY=VALUE]...
// --set-pref stores a PlayerPrefs string before the boot starts (e.g. NAME_URL_DEV=<name service url>).
using System;
using GameBootInstall;
using UnityEngine;
using UnityEngine.StandIn;

static class Program
{
    static int Main(string[] args)
    {
        var frames = 0;
        for (var i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--frames" when i + 1 < args.Length:
                    frames = int.Parse(args[++i]);
                    break;
                case "--set-pref" when i + 1 < args.Length:
                    var pair = args[++i];
                    var eq = pair.IndexOf('=');
                    if (eq <= 0)
                    {
                        Console.Error.WriteLine($"--set-pref needs KEY=VALUE, not {pair}");
                        return 2;
                    }
                    PlayerPrefs.SetString(pair.Substring(0, eq), pair.Substring(eq + 1));
                    break;
                default:
                    Console.Error.WriteLine($"unknown argument {args[i]}; usage: [--frames N] [--set-pref KEY=VALUE]...");
                    return 2;
            }
        }
        PlayerPrefs.Save();

        Engine.RunRuntimeInitializeMethods(typeof(GameBoot).Assembly);
        foreach (var cameraTag in new[] { "MainCamera", "UICamera" })
        {
            new GameObject(cameraTag) { tag = cameraTag }.AddComponent<Camera>();
        }
        var boot = new GameObject("GameBoot");
        boot.AddComponent<GameBoot>();
        var ran = Engine.Run(frames);
        Console.WriteLine($"[Player] {ran} frames, exit code {Engine.ExitCode}");
        // The Unity player ends its process here, whatever threads the game left running (NetManager's NetThread).
        Environment.Exit(Engine.ExitCode);
        return Engine.ExitCode;
    }
}
