using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start (example/) as a user would, on fresh saved data, and gives what it printed.
static class Game
{
    public static string Start(string args, string input = "", int seed = 1)
    {
        PlayerPrefs.path = Path.GetTempFileName();
        foreach (var e in new[] { "OnTouchedDown", "OnTouchedUp" })
            typeof(InputTouch).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        UnityEngine.Random.InitState(seed);
        return Capture(() => Program.Run(args.Split(' '), new StringReader(input)));
    }

    public static string Type(string input) => Capture(() => Program.Commands(new StringReader(input)));

    public static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
