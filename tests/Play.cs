using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start as a player would: the same commands, through Host.
static class Play
{
    public static void Menu()
    {
        // A fresh start in the same process: the script's static flag would outlive the last run.
        typeof(ScenesManager).GetField("isSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        Host.Boot();
    }

    // Through the menu into the game scene, before the countdown's first tick.
    public static void Game()
    {
        Menu();
        Do("key Space", "key Space", "wait 5.3");
        Assert.NotNull(Find("GameController"));
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Host.Execute(line);
    }

    public static string Printed(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Do(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name)
        => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static object Field(object target, string field)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
