/*
 * Starts the game scene through Play and plays a round with stick, pad, wait and send commands.
 * The tests cover the countdown, movement, picking up and stealing, statue delivery and scoring,
 * the win at time-out, tie overtime and pausing. Play.Game(quiet: true) switches the cannons off,
 * so only pieces laid by Lay, Carry and Deliver are in play. Most tests wait 3.1 s first so the
 * countdown is over before players act.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

// The round in the game scene as the start builds it.
public class RoundTests
{
    /// <summary>
    /// Names of the statue's instantiated descendants, those ending in (Clone), which here are the
    /// current build phase's model.
    /// </summary>
    static string[] Models(Sculture statue)
        => statue.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")).ToArray();

    /// <summary>
    /// Yaw in degrees as transform.eulerAngles reports it. The loser check folds values above 180
    /// into negatives before comparing them with atan2.
    /// </summary>
    static float Yaw(string name) => Find(name).transform.eulerAngles.y;

    [Fact]
    public void CountdownLetsPlayersMoveOnGoThenTheTimerRuns()
    {
        Game(quiet: true);
        var countdown = Get<TextMeshProUGUI>("Countdown");
        var player = Find("Player1").transform;
        // The round opens with the countdown at 3 and the timer at 120.
        Assert.Equal(("3", "120"), (countdown.text, Get<TextMeshProUGUI>("Timer").text));
        Do("stick 0 1 0", "wait 1");
        Assert.Equal("2", countdown.text);
        Do("wait 1");
        Assert.Equal("1", countdown.text);
        var carried = Carry(0);
        // During the countdown the held stick does not move player one from x -3, yet Carry still
        // picks up and parents the piece to the hand.
        Assert.Equal(-3, player.position.x);
        Assert.Same(Find("Player1Pickup").transform, carried.transform.parent);
        Do("wait 1");
        Assert.Equal("GO", countdown.text);
        // At GO the stick, still held, starts moving the player.
        Assert.True(player.position.x > -3);
        Do("wait 10");
        // Ten seconds after GO, the 120-second timer reads 110.
        Assert.Equal("110", Get<TextMeshProUGUI>("Timer").text);
    }

    [Fact]
    public void StickMovesAndTurnsThePlayerAtFullOrHalfSpeed()
    {
        Game(quiet: true);
        Do("wait 3.1", "stick 0 1 0", "wait 1");
        var player = Find("Player1");
        var animator = Get<Animator>("Player1Model");
        // One second of full right stick moves player one from x -3 to 3, six units a second, and
        // turns it to yaw 90, facing +x.
        Assert.Equal((3, 0, 3), (System.MathF.Round(player.transform.position.x, 1), player.transform.position.y, player.transform.position.z));
        Assert.Equal(90, Yaw("Player1"), 2);
        Assert.True(animator.bools["IsWalking"] && player.GetComponent<AudioSource>().enabled);
        Do("stick 0 0 0", "wait 0.1");
        // Within 0.1 s of releasing the stick, the walking bool clears and the footstep
        // AudioSource is disabled.
        Assert.False(animator.bools["IsWalking"] || player.GetComponent<AudioSource>().enabled);
        Carry(0);
        Do("stick 0 0 -1", "wait 1");
        // Carrying halves the speed: one second of full down stick takes z from 3 to 0, three
        // units, and turns the player to yaw 180.
        Assert.Equal(0, System.MathF.Round(player.transform.position.z, 1));
        Assert.Equal(180, Yaw("Player1"), 2);
    }

    [Fact]
    public void APicksUpDropsAndStealsPieces()
    {
        Game(quiet: true);
        var piece = Lay(0);
        Assert.Contains("Player1Pickup plays quack", Printed(() => Do("pad 0 a")));
        var hand = Find("Player1Pickup").transform;
        Assert.Same(hand, piece.transform.parent);
        // While held, the piece is a kinematic trigger, so it rides the hand and neither falls nor
        // pushes.
        Assert.True(piece.GetComponent<Collider>().isTrigger && piece.GetComponent<Rigidbody>().isKinematic);
        Do("wait 3.1", "stick 0 -1 0", "wait 0.5", "stick 0 0 0");
        // After half a second of walking, the piece is still exactly at the hand.
        Assert.Equal(hand.position, piece.transform.position);
        Do("pad 0 a", "wait 1");
        Assert.Null(piece.transform.parent);
        Assert.Equal(0, piece.transform.position.y);
        // Once dropped, the piece is unparented and falls to y 0, with collision and physics
        // restored.
        Assert.False(piece.GetComponent<Collider>().isTrigger || piece.GetComponent<Rigidbody>().isKinematic);
        Do("pad 0 a");
        Find("Player2").transform.position = piece.transform.position - new Vector3(0, 0.5f, 1);
        // A picks the piece up again. Player two then stands 1 unit back in z and 0.5 below it,
        // and its A takes the piece out of player one's hand.
        Do("wait 0.04", "pad 1 a");
        Assert.Same(Find("Player2Pickup").transform, piece.transform.parent);
        var robbed = Get<PickupSystem>("Player1Pickup");
        Assert.False(robbed.IsCarrying);
        // The robbed PickupSystem is cleared on both counts: not carrying and no piece.
        Assert.Null(robbed.Piece);
    }

    [Fact]
    public void DeliveringTheAskedPieceBuildsTheStatueAndScores()
    {
        Game(quiet: true);
        var statue = Get<Sculture>("Statue1");
        var request = statue.PieceVisualSprite;
        Do("wait 3.1");
        string printed = Printed(() => Deliver(0));
        Assert.Equal("100", Get<TextMeshProUGUI>("Score1Text").text);
        Assert.Contains("Statue1Audio plays deliver", printed);
        // One delivery scores 100, plays the deliver sound and swaps the phase 0 model for the
        // phase 1 model, keeping just one model.
        Assert.Equal(statue.buildFases[1].name + "(Clone)", Assert.Single(Models(statue)));
        // The request image shows the sprite of the newly requested kind.
        Assert.Same(request.Pieces[request.PieceRequested], request.GetComponent<UnityEngine.UI.Image>().sprite);
        var canvas = Find("Statue1Canvas").transform;
        var facing = canvas.rotation * new Vector3(0, 0, 1);
        var toCamera = Vector3.Normalize(Find("MainCamera").transform.position - canvas.position);
        // A dot product of 1, to three decimals, means the statue canvas's forward axis points
        // straight at the main camera.
        Assert.Equal(1, facing.x * toCamera.x + facing.y * toCamera.y + facing.z * toCamera.z, 3);
    }

    [Fact]
    public void AWrongPieceOrAnotherPlayersStatueChangesNothing()
    {
        Game(quiet: true);
        Do("wait 3.1");
        var own = Get<Sculture>("Statue1");
        // (requested + 1) % 3 is always another of the three kinds; for example, 2 gives 0.
        Deliver(0, kind: (own.PieceVisualSprite.PieceRequested + 1) % 3);
        Deliver(1, statue: 0, kind: own.PieceVisualSprite.PieceRequested);
        Assert.Equal(new[] { 0, 0 }, Object.FindObjectsOfType<Score>().Take(2).Select(x => x.ScoreQuantity));
        Assert.Equal(new[] { own.buildFases[0].name + "(Clone)" }, Models(own));
        // Neither the wrong kind nor player two's right kind in player one's statue scores or
        // advances the phase, and both players keep their pieces.
        Assert.True(Get<PickupSystem>("Player1Pickup").IsCarrying && Get<PickupSystem>("Player2Pickup").IsCarrying);
    }

    [Fact]
    public void TheLastPhaseGivesFiveHundredThenANewStatueStarts()
    {
        Game(quiet: true);
        Do("wait 3.1");
        var statue = Get<Sculture>("Statue1");
        Deliver(0);
        Deliver(0);
        string printed = Printed(() => Deliver(0));
        // Three deliveries score 100 + 100 + 500 = 700.
        Assert.Equal("700", Get<TextMeshProUGUI>("Score1Text").text);
        Assert.Contains("Statue1Audio plays completed", printed);
        Assert.Equal(statue.buildFases[3].name + "(Clone)", Assert.Single(Models(statue)));
        Do("wait 1");
        Assert.EndsWith("0(Clone)", Assert.Single(Models(statue)));
        // A second after completion, a new statue starts at its phase 0 model, and its phases are
        // one of the David, Venus or Libertad sets.
        Assert.Contains(statue.buildFases, new[] { statue.GetComponent<SculturesManager>().David, statue.GetComponent<SculturesManager>().Venus, statue.GetComponent<SculturesManager>().Libertad });
    }

    [Fact]
    public void TheTopScoreWinsWhenTheTimerRunsOutThenTheMenuReturns()
    {
        Game(quiet: true);
        Do("wait 3.1");
        Deliver(0);
        var winner = Find("Player1").transform.position;
        // Until steps 0.02 s frames until time runs out and the winner's name appears; player one
        // leads with 100.
        Until(() => Find("WinnerName") != null);
        Do("stick 0 1 0", "wait 1");
        Assert.Equal("Player1 wins", Get<TextMeshProUGUI>("WinnerName").text);
        Assert.Equal("000", Get<TextMeshProUGUI>("Timer").text);
        Assert.Equal("Victory", Get<Animator>("Player1Model").trigger);
        // The winner stays still under a full stick, with the timer at 000 and the Victory trigger
        // set.
        Assert.Equal(winner, Find("Player1").transform.position);
        foreach (int i in new[] { 2, 3, 4 })
        {
            var loser = Find("Player" + i).transform;
            Assert.Equal("Lose", Get<Animator>("Player" + i + "Model").trigger);
            var toWinner = winner - loser.position;
            // Each loser gets the Lose trigger and turns toward the winner: atan2 of the offset
            // gives -180..180, so yaws above 180 lose 360 first.
            Assert.Equal(System.MathF.Atan2(toWinner.x, toWinner.z) * Mathf.Rad2Deg, Yaw("Player" + i) - (Yaw("Player" + i) > 180 ? 360 : 0), 1);
        }
        Do("wait 8.9");
        Assert.Null(Find("IntroCanvas"));
        Do("wait 0.2");
        // The menu returns about ten seconds after the winner appears: it is not back after 1 +
        // 8.9 s but is 0.2 s later.
        Assert.NotNull(Find("IntroCanvas"));
    }

    [Fact]
    public void ATieStartsOvertimeForTheTiedPlayersAgainAndAgain()
    {
        Game(quiet: true);
        Do("wait 3.1");
        Deliver(0);
        Deliver(1);
        var tiebreak = Find("Tiebreak").transform;
        var timer = Get<TextMeshProUGUI>("Timer");
        Until(() => Time.timeScale == 1.5f);
        Assert.NotEqual(Vector3.zero, tiebreak.localScale);
        Assert.Equal(new[] { 0, 1 }, Object.FindObjectsOfType<PlayerController>().Select(p => p.playerIndex));
        // With players one and two tied at 100, overtime runs the game at 1.5 speed with the
        // banner shown. Only those two PlayerControllers remain, and the timer restarts at 050.
        Assert.Equal("050", timer.text);
        Do("wait 30");
        Assert.Equal(Vector3.zero, tiebreak.localScale);
        Until(() => timer.text == "050");
        Assert.NotEqual(Vector3.zero, tiebreak.localScale);
        Assert.Equal(2, Object.FindObjectsOfType<PlayerController>().Length);
        // Still tied, the next overtime hides the banner, then starts again at 050 with the same
        // two players and no winner.
        Assert.Null(Find("WinnerName"));
    }

    [Fact]
    public void StartOnAnyPadPausesAndResumes()
    {
        Game();
        var panel = (GameObject)Field(Get<GamePauser>("GameController"), "pausePanel");
        Do("pad 2 start");
        Assert.True(panel.activeInHierarchy);
        // Start on any pad toggles the pause. Pausing shows the panel and slows time to 0.015
        // rather than stopping it, and resuming restores 1.
        Assert.Equal(0.015f, Time.timeScale);
        Do("pad 0 start");
        Assert.False(panel.activeInHierarchy);
        Assert.Equal(1, Time.timeScale);
    }
}
