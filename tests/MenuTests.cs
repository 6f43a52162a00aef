/*
 * Boots the menu scene through Play, drives it with key, pad, wait and send commands, and checks
 * the result through canvas alphas, slider values, the quit flag and one private field. Each test
 * begins with a fresh four-pad start from Play.Menu or Play.Game. Later steps in a test go on from
 * whatever scene the earlier commands left.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The menu scene as the start builds it.
public class MenuTests
{
    [Fact]
    public void SpaceStepsThroughTheMenuAndLoadsTheGameOnce()
    {
        Menu();
        CanvasGroup intro = Get<CanvasGroup>("IntroCanvas"), instructions = Get<CanvasGroup>("InstructionsCanvas"), selection = Get<CanvasGroup>("PlayerSelectionCanvas");
        Do("key Space");
        // The key command alone has already moved the fade on: one frame after Space, the intro
        // has lost as much alpha as the instructions canvas has gained.
        Assert.Equal((0.9f, 0.1f), (intro.alpha, instructions.alpha));
        Do("wait 0.3", "pad 0 a", "pad 0 b", "wait 0.3");
        // A and B on the instructions screen change nothing. B does not quit here, unlike B on the
        // intro in the next test, and A does not move on; only Space does.
        Assert.Equal((0f, 1f, 0f), (intro.alpha, instructions.alpha, selection.alpha));
        Assert.False(Engine.QuitRequested);
        Do("key Space", "wait 0.3");
        Assert.Equal((0f, 1f), (instructions.alpha, selection.alpha));
        // Once the selection canvas is fully shown, its PlayerSelectionMenu reports that it has
        // control.
        Assert.True(selection.GetComponent<PlayerSelectionMenu>().GetIsInControll());
        var slider = Get<Slider>("TutorialSlider");
        float loaded = slider.value;
        Do("key Space", "wait 1");
        // The tutorial slider gains 1.02 over the Space command and the one-second wait, compared
        // to two decimals.
        Assert.Equal(1.02f, slider.value - loaded, 2);
        Do("wait 4");
        // Four more seconds finish the tutorial and load the game scene, so the intro canvas is
        // gone and show lists the players' pickup points.
        Assert.Null(Find("IntroCanvas"));
        Assert.Contains("Player1Pickup", Printed(() => Do("show")));
    }

    [Fact]
    public void QuittingEndsTheRunAndOneScenesManagerOutlivesTheLoads()
    {
        Menu();
        // Here B on the intro screen, with no Space before it, requests the quit.
        Do("pad 0 b", "wait 1");
        Assert.True(Engine.QuitRequested);
        Menu();
        // After a fresh Menu start, sending QuitGame straight to ScenesManager sets the same flag.
        Do("send ScenesManager QuitGame");
        Assert.True(Engine.QuitRequested);
        Game();
        var kept = Get<ScenesManager>("ScenesManager");
        Do("send GameController ToMenu", "wait 0.1");
        Assert.NotNull(Find("IntroCanvas"));
        // ToMenu reloads the menu, yet the ScenesManager taken from the game scene is still the
        // only one alive, so the reload adds no second copy.
        Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<ScenesManager>()));
    }

    [Fact]
    public void PlayersReadyUpOnlyWhileTheSelectionScreenHasControl()
    {
        Menu();
        var first = Get<SelectablePlayerUI>("Player1Select");
        var menu = Get<PlayerSelectionMenu>("PlayerSelectionCanvas");
        var slider = Get<Slider>("LoadingSlider");
        (float, float, float) Look(SelectablePlayerUI p) => (p.buttonImage.color.a, p.playerAvatarImage.color.a, p.playerNameCanvasGroup.alpha);
        // Alpha1 pressed while the intro has control is ignored, so player one still looks unready
        // (button 1, avatar 0.5, name hidden) once Space, Space and 0.3 s hand control to the
        // selection screen.
        Do("key Alpha1", "key Space", "key Space", "wait 0.3");
        Assert.Equal((1f, 0.5f, 0f), Look(first));
        Do("key Alpha1");
        Assert.Equal((0.5f, 1f, 1f), Look(first));
        // Keys ready players two and three, and pad 3's A readies player four. With all four
        // ready, the loading slider gains more in the second half second than in the first.
        Do("key Alpha2", "key Alpha3", "pad 3 a", "wait 0.5");
        float half = slider.value;
        Do("wait 0.5");
        Assert.True(slider.value - half > half);
        Do("key Alpha1");
        Assert.Equal((1f, 0.5f, 0f), Look(first));
        // Unreadying any player while loading resets both the slider and the private
        // acumulatedTime to zero.
        Assert.Equal((0f, 0f), (slider.value, (float)Field(menu, "acumulatedTime")));
        // Readying all four again for 2.1 s finishes loading, so the menu gives up control and a
        // later Alpha2 no longer unreadies player two.
        Do("key Alpha1", "wait 2.1", "key Alpha2");
        Assert.False(menu.GetIsInControll());
        Assert.Equal((0.5f, 1f, 1f), Look(Get<SelectablePlayerUI>("Player2Select")));

        // With one pad, the other slots ready up by key alone.
        Assert.DoesNotContain("Exception", Printed(() => Menu(1)));
        // With a single pad, pad 0's A readies player one and Alpha2 alone readies player two.
        Do("key Space", "key Space", "wait 0.3", "pad 0 a", "key Alpha2");
        Assert.Equal((0.5f, 1f, 1f), Look(Get<SelectablePlayerUI>("Player1Select")));
        Assert.Equal((0.5f, 1f, 1f), Look(Get<SelectablePlayerUI>("Player2Select")));
    }
}
