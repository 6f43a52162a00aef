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
    public static void Menu(int pads = 4)
    {
        // A fresh start in the same process: the script's static flag would outlive the last run.
        typeof(ScenesManager).GetField("isSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        Host.Boot(pads);
    }

    // Through the menu into the game scene, before the countdown's first tick; quiet switches
    // the cannons off before their first shot.
    public static void Game(bool quiet = false)
    {
        Menu();
        Do("key Space", "key Space", "wait 5.3");
        Assert.NotNull(Find("GameController"));
        if (quiet)
            Do("send SpawnerLeft SetSpawnerStatus OFF", "send SpawnerRight SetSpawnerStatus OFF");
    }

    // Launches a piece and lays it to rest under the player's pickup point, where the next frames
    // find it.
    public static CollectablePiece Lay(int player, int kind = -1)
    {
        Do("send SpawnerLeft SpawnPiece");
        var piece = Object.FindObjectsOfType<CollectablePiece>().Last();
        var hand = Find("Player" + (player + 1) + "Pickup").transform.position;
        piece.transform.position = new Vector3(hand.x, 0, hand.z);
        piece.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (kind >= 0)
            piece.PieceIdentifier = (PieceIdentifier)kind;
        Do("wait 0.04");
        return piece;
    }

    public static CollectablePiece Carry(int player, int kind = -1)
    {
        var piece = Lay(player, kind);
        Do("pad " + player + " a");
        return piece;
    }

    // Carries the asked-for kind (else the one the player's own statue asks for) into a statue,
    // and steps back out.
    public static void Deliver(int player, int statue = -1, int kind = -1)
    {
        var sculture = Get<Sculture>("Statue" + (statue < 0 ? player + 1 : statue + 1));
        Carry(player, kind < 0 ? sculture.PieceVisualSprite.PieceRequested : kind);
        var body = Find("Player" + (player + 1)).transform;
        var home = body.position;
        body.position = sculture.transform.position;
        Do("wait 0.04");
        body.position = home;
        Do("wait 0.04");
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Host.Execute(line);
    }

    // Runs frames until the condition holds.
    public static void Until(Func<bool> done)
    {
        for (int frames = 0; frames < 10000 && !done(); frames++)
            Do("wait 0.02");
        Assert.True(done());
    }

    public static string Printed(Action act)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name)
        => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static object Field(object target, string field)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
