/*
 * Starts the game through the Play helpers, finds scene objects by name, advances time with Do
 * commands and checks how a cloud, a submarine and a spawner pivot move.
 */
using UnityEngine;
using Xunit;
using static Play;

// The scenery that moves by itself in the game scene as the start builds it.
public class SceneTests
{
    [Fact]
    public void CloudMovesAlongItsDirectionAndWrapsAtTheMargins()
    {
        Game();
        var cloud = Find("Cloud1").transform;
        float x = cloud.position.x;
        Do("wait 1");
        Assert.Equal(x + 2, cloud.position.x, 2);
        cloud.position = new Vector3(19.99f, 3, 0);
        Do("wait 0.02");
        // Crossing x = 20 wraps the cloud to x = -20 and sets it at y 8, z 10.
        Assert.Equal(new Vector3(-20, 8, 10), cloud.position);
    }

    [Fact]
    public void SubmarineFollowsItsWaypointsInTurnAtItsOwnHeight()
    {
        Game();
        var submarine = Find("Submarine").transform;
        submarine.position = new Vector3(14, 3, 14);
        Do("wait 2");
        Assert.Equal((14, 3, 14), (System.MathF.Round(submarine.position.x, 1), submarine.position.y, submarine.position.z));
    }

    [Fact]
    public void SpawnersPivotTurnsFlipsPausesAndResumes()
    {
        Game();
        var pivot = Find("SpawnersPivot").transform;
        float Turn(string command)
        {
            float before = pivot.eulerAngles.y;
            Do(command, "wait 1");
            // Maps the yaw change into -180 to 180 so a wrap counts as small: before 350, after 10
            // gives (-340 + 540) % 360 - 180 = 20.
            return (pivot.eulerAngles.y - before + 540) % 360 - 180;
        }
        Assert.Equal(20, Turn("show"), 1);
        Assert.Equal(-20, Turn("send SpawnersPivot FlipDirection"), 1);
        Assert.Equal(0, Turn("send SpawnersPivot PauseRotation"), 1);
        // Resuming keeps the flipped direction.
        Assert.Equal(-20, Turn("send SpawnersPivot ResumeRotation"), 1);
    }
}
