/*
 * Starts the game scene through Play and checks the piece cycle: cannons launch pieces, pieces
 * land and expire, the remover deletes them, and the spawned counter stays under its cap. The
 * counter is read from the PiecesManager's private field by reflection, while pieces are counted
 * through FindObjectsOfType. The last test checks the editor gizmos by matching the exact printed
 * text.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Pieces in the game scene as the start builds it.
public class PieceTests
{
    /// <summary>
    /// Reads the private spawnedPieces counter on the GameController's PiecesManager, so a test can
    /// compare how many pieces the manager counts with how many exist.
    /// </summary>
    static int Spawned() => (int)Field(Get<PiecesManager>("GameController"), "spawnedPieces");

    [Fact]
    public void SpawnersLaunchPiecesIntoTheArenaUnderTheCap()
    {
        Game();
        Do("send SpawnersPivot PauseRotation");
        // With the pivot's rotation paused, both cannons fire within 2.1 s, leaving exactly two
        // pieces.
        string printed = Printed(() => Do("wait 2.1"));
        Assert.Contains("SpawnerLeftCannonFx plays its effect", printed);
        Assert.Contains("SpawnerRightCannonFx plays its effect", printed);
        var pieces = Object.FindObjectsOfType<CollectablePiece>();
        Assert.Equal(2, pieces.Length);
        Do("wait 2");
        foreach (var piece in pieces)
        {
            // The visual child is chosen by the piece's identifier (0 Head, 1 Torso, 2 Legs) and
            // carries the (Clone) suffix of an instantiated copy.
            var visual = new[] { "Head", "Torso", "Legs" }[(int)piece.PieceIdentifier] + "(Clone)";
            Assert.Contains(visual, piece.GetComponentsInChildren<Transform>().Select(t => t.name));
            Assert.Equal(0, piece.transform.position.y);
            // Two seconds later, every piece rests on the ground inside a radius of 5 around the
            // origin, since x*x + z*z is at most 25.
            Assert.InRange(piece.transform.position.x * piece.transform.position.x + piece.transform.position.z * piece.transform.position.z, 0, 25);
        }

        Do("send SpawnerLeft SetSpawnerStatus OFF", "send SpawnerRight SetSpawnerStatus OFF", "wait 3");
        // With both spawners switched off, the manager's count stands at four after three seconds.
        Assert.Equal(4, Spawned());
        for (int i = 0; i < 4; i++)
            Do("send SpawnerLeft SpawnPiece");
        // SpawnPiece sent directly still launches while the spawner is off, raising the count from
        // 4 to 8.
        Assert.Equal(8, Spawned());
        Do("send SpawnerLeft SetSpawnerStatus ON", "wait 3");
        // With one spawner back on for three seconds, the piece count stays at eight and does not
        // pass it.
        Assert.Equal(8, Object.FindObjectsOfType<CollectablePiece>().Length);
        var removed = Object.FindObjectsOfType<CollectablePiece>()[0];
        removed.transform.position = Find("PiecesRemover").transform.position;
        Do("wait 0.02");
        // A piece moved onto the remover is gone within one 0.02 s frame, yet the counter and the
        // number of pieces are both eight afterwards.
        Assert.True(removed == null);
        Assert.Equal(8, Spawned());
        Assert.Equal(8, Object.FindObjectsOfType<CollectablePiece>().Length);
    }

    [Fact]
    public void LoosePiecesExpireAndCarriedOnesPassTheRemover()
    {
        Game(quiet: true);
        var expiring = Lay(2);
        var regained = Lay(0);
        var carried = Carry(1);
        // Timeline: player one picks up its piece at 5 s and drops it at 6 s. The piece laid
        // before player three is never touched, so it outlives this 9.8 s but not the next 0.2 s,
        // and its removal plays the piece effect.
        Do("wait 5", "pad 0 a", "wait 1", "pad 0 a", "wait 3.8");
        Assert.True(expiring != null);
        string printed = Printed(() => Do("wait 0.2"));
        Assert.True(expiring == null);
        Assert.Contains("PieceFx plays its effect", printed);
        // Of the three pieces laid, two remain counted once the untouched one expires.
        Assert.Equal(2, Spawned());
        // Player two, still carrying its piece, stands on the remover for the rest of the test.
        Find("Player2").transform.position = Find("PiecesRemover").transform.position;
        Do("wait 5.7");
        Assert.True(regained != null);
        Do("wait 0.4");
        // The dropped piece's lifetime counts from its drop at about 6 s, so it is still there
        // 15.7 s in and gone at 16.1 s, about ten seconds after the drop.
        Assert.True(regained == null);
        // The remover does not take a piece that is being carried, so player two keeps it and the
        // count falls only to one.
        Assert.True(carried != null && Get<PickupSystem>("Player2Pickup").IsCarrying);
        Assert.Equal(1, Spawned());
    }

    [Fact]
    public void GizmosDrawCloudRaysBeltWaypointsAndLaunchLines()
    {
        Game();
        string printed = Printed(() => Do("gizmos"));
        Assert.Contains("Gizmo: white ray from " + Find("Cloud1").transform.position + " along (2.00, 0.00, 0.00)", printed);
        Assert.Contains("Gizmo: white ray from " + Find("Cloud2").transform.position + " along (-1.50, 0.00, 0.00)", printed);
        foreach (var waypoint in new[] { -3, 0, 3 })
            Assert.Contains("Gizmo: red sphere at (" + waypoint + ".00, 0.00, -10.00) radius 0.25", printed);
        foreach (var spawner in new[] { "SpawnerLeft", "SpawnerRight" })
        {
            Assert.Contains("Gizmo: green wire sphere at " + Find(spawner + "Mouth").transform.position + " radius 0.5", printed);
            Assert.Contains("Gizmo: magenta line from " + Find(spawner + "Origin").transform.position + " to " + Find(spawner + "Aim").transform.position, printed);
        }
    }
}
