/*
 * Checks the title screen's buttons: Start swaps the title for the tutorial prompt, Exit stops a
 * run before a later command prints the scene, and skipping the tutorial lifts the overlays so
 * clicks reach the city.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 3: the title screen's buttons.</summary>
public class StartTests : Scene
{
    [Fact]
    public void StartButtonHidesTheTitleAndShowsTheTutorialPrompt()
    {
        Do("press StartButton");

        Assert.False(world.titleScreen.activeSelf);
        Assert.True(world.tutorialPrompt.activeSelf);
    }

    [Fact]
    public void ExitEndsTheRun()
    {
        StringWriter output = new StringWriter();

        // Exit is followed by show, so absent output shows no later command ran.
        Host.Run(new StringReader("press Exit\nshow\n"), output);

        Assert.True(Engine.quit);
        Assert.DoesNotContain("Factory", output.ToString());
    }

    [Fact]
    public void PlayingWithoutTheTutorialLiftsTheBlockAndTheBlur()
    {
        // Before starting, the test expects this right click to leave the factory's layer at 0.
        RightClick(100, 100);
        Assert.Equal(0, Find("Factory").layer);

        Do("press StartButton", "press BeginWithoutTutorial");
        RightClick(100, 100);

        Assert.False(world.tutorialPrompt.activeSelf);
        Assert.False(world.raycastBlock.activeSelf);
        Assert.False(world.camBlur.enabled);
        Assert.True(world.tickertapeCam.activeSelf);
        Assert.Equal(8, Find("Factory").layer);
    }
}
