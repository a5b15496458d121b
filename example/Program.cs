using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Marks a static method of Host as a command typed at the example's prompt.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class CommandAttribute : Attribute {
    public readonly string Name;
    public readonly string Help;

    public CommandAttribute(string name, string help) {
        Name = name;
        Help = help;
    }
}

/// <summary>
/// The host's part: plays the engine. Boots the game's own start, ticks frames and reads commands,
/// one per line, from standard input. Settings folder: first argument or GAME_SETTINGS (default
/// ./settings); the cloud stand-in's data file: second argument or GAME_CLOUD_DATA.
/// </summary>
public static partial class Host {
    public const float FrameTime = 1f / 30f;

    private static bool running = true;

    public static int Main(string[] args) {
        string settings = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SETTINGS") ?? "settings";
        string cloudData = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_CLOUD_DATA");
        Directory.CreateDirectory(settings);
        EngineLoop.SettingsFolder = Path.GetFullPath(settings);
        Start(cloudData);

        Dictionary<string, MethodInfo> commands = typeof(Host).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.GetCustomAttribute<CommandAttribute>() != null)
            .ToDictionary(m => m.GetCustomAttribute<CommandAttribute>().Name);
        string line;
        while (running && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) {
                continue;
            }
            MethodInfo command;
            if (!commands.TryGetValue(words[0], out command)) {
                Console.WriteLine("unknown command '" + words[0] + "'; type help");
                continue;
            }
            try {
                command.Invoke(null, new object[] { words.Skip(1).ToArray() });
            } catch (TargetInvocationException e) {
                Console.WriteLine("error: " + e.InnerException);
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs n engine frames of FrameTime seconds each.
    /// </summary>
    public static void Frames(int n) {
        for (int i = 0; i < n; i++) {
            EngineLoop.Frame(FrameTime);
        }
    }

    [Command("help", "lists the commands")]
    private static void Help(string[] args) {
        foreach (MethodInfo m in typeof(Host).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
            CommandAttribute c = m.GetCustomAttribute<CommandAttribute>();
            if (c != null) {
                Console.WriteLine("  " + c.Name + ": " + c.Help);
            }
        }
    }

    [Command("frames", "frames [n]: runs n frames (default 1)")]
    private static void FramesCommand(string[] args) {
        Frames(args.Length > 0 ? int.Parse(args[0]) : 1);
    }

    [Command("quit", "ends the program")]
    private static void Quit(string[] args) {
        running = false;
    }
}
