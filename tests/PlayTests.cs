/*
 * Plays the main interactions around the factory at (100, 100) and its neighbours: right-click
 * highlighting, left-click hits, switching by four quick hits, timed reverting through
 * world.revertQueue, the tutorial stages and what the switched-object count turns on. Begin skips
 * the tutorial; only the tutorial test starts the other way. Timing comes from the Do commands, so
 * the waits between "down 0" and "up 0" decide which hits fall inside the switching window.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4 to 7 and 10: hovering, hitting, switching, reverting, the tutorial and progress.</summary>
public class PlayTests : Scene
{
    WorldObject Factory => Get<WorldObject>("Factory");

    void Begin() => Do("press StartButton", "press BeginWithoutTutorial");

    [Fact]
    public void AShortRightClickHighlightsAndLeavingPutsItBack()
    {
        Begin();
        RightClick(100, 100);
        Do("wait 0.2");

        // Highlighted objects go to layer 8 and the tooltip to layer 11; at 0.2 s the tooltip
        // panel is mid-fade, between 0.3 and 0.9 alpha.
        Assert.Equal(8, Find("Factory").layer);
        Assert.Equal(8, Find("Smoke1").layer);
        Assert.Equal(11, Find("FactoryTooltip").layer);
        Assert.InRange(Alpha("FactoryTooltipPanel"), 0.3f, 0.9f);
        Assert.True(Alpha("GreyOverlay") > 0);

        // Moving to (150, 250) and waiting 0.6 s puts both layers back to 0 and fades the tooltip
        // out.
        Do("move 150 250", "wait 0.6");

        Assert.Equal(0, Find("Factory").layer);
        Assert.Equal(0, Find("Smoke1").layer);
        Assert.Equal(0, Alpha("FactoryTooltipPanel"));
    }

    [Fact]
    public void AHitTintsAndFourQuickHitsSwitch()
    {
        Begin();
        Click(100, 100);
        // A hit tints the factory toward red: red at 1, green and blue equal between 0.5 and 0.6,
        // back to full green within 0.3 s.
        Color tint = Get<Renderer>("Factory").material.color;
        Assert.Equal(1, tint.r);
        Assert.InRange(tint.g, 0.5f, 0.6f);
        Assert.Equal(tint.g, tint.b);
        Do("wait 0.3");
        Assert.True(Get<Renderer>("Factory").material.color.g >= 1);

        // With the first hit at 0 s the next three land at 1.3, 2.3 and 2.8 s, all four within
        // three seconds.
        Do("wait 1", "down 0", "up 0", "wait 1", "down 0", "up 0", "wait 0.5", "down 0", "up 0");

        Assert.True(Factory.isPostCapitalist);
        Assert.False(Get<Renderer>("Factory").enabled);
        Assert.False(Get<Renderer>("Smoke1").enabled || Get<Renderer>("Smoke2").enabled);
        Assert.True(Find("Workshop").activeSelf);
        Assert.True(Get<FactoryAnimation>("Smoke").isStopped);
        Assert.True(Get<ProductionLineConveyer>("Line").isStopped);
        Assert.Empty(Find("Line").GetComponentsInChildren<CarScript>());
        Assert.Equal(1, world.postCount);
        Assert.Single(world.details, d => d.activeSelf);
    }

    [Fact]
    public void HitsSpreadOverMoreThanThreeSecondsDoNotSwitch()
    {
        Begin();
        Click(100, 100);
        // Hits land at 0, 1.6, 3.2 and 4.8 s; any three in a row already span 3.2 s, so no four
        // fall within three seconds.
        Do("wait 1.6", "down 0", "up 0", "wait 1.6", "down 0", "up 0", "wait 1.6", "down 0", "up 0");

        Assert.False(Factory.isPostCapitalist);
    }

    [Fact]
    public void ASwitchedObjectIgnoresLeftClicks()
    {
        Begin();
        Switch(100, 100);
        // Green stays at 1: a left click on a switched object gives no hit tint.
        Click(100, 100);

        Assert.Equal(1, Get<Renderer>("Factory").material.color.g);
    }

    [Fact]
    public void ASwitchedObjectRevertsAfterTheRevertTimeWithTheGlow()
    {
        Begin();
        Switch(100, 100);
        Assert.Contains(Factory, world.revertQueue);
        // Twelve seconds after the switch the factory is still switched; by 13.2 s it has
        // reverted.
        Do("move 150 250", "down 1", "wait 3", "up 1", "wait 9");
        Assert.True(Factory.isPostCapitalist);

        Do("wait 1.2");

        Assert.False(Factory.isPostCapitalist);
        Assert.False(Find("Workshop").activeSelf);
        Assert.True(Get<Renderer>("Factory").enabled);
        Assert.False(Get<FactoryAnimation>("Smoke").isStopped);
        Assert.False(Get<ProductionLineConveyer>("Line").isStopped);
        Assert.True(world.glowLight.mainLight.intensity > 0);
        // Layer 14 marks the revert glow, cleared within another 0.8 s.
        Assert.Equal(14, Find("Factory").layer);
        Do("wait 0.8");
        Assert.Equal(0, Find("Factory").layer);
        Assert.Equal(0, world.postCount);
    }

    [Fact]
    public void SwitchingASecondTargetOfANodeRevertsTheFirstAtOnce()
    {
        Begin();
        Switch(100, 100);
        // Factory and highway are both NodeA targets, so switching the highway reverts the factory
        // at once and drops it from the queue.
        Switch(200, 100);

        Assert.False(Factory.isPostCapitalist);
        Assert.True(Get<WorldObject>("Highway").isPostCapitalist);
        Assert.DoesNotContain(Factory, world.revertQueue);
    }

    [Fact]
    public void NodesJoinTheRevertQueueInFrontOnceEachAndLeaveItTwoSecondsApart()
    {
        Begin();
        Switch(100, 100);
        Link(100, 100, 200, 100);
        Switch(150, 100);
        Do("down 1", "up 1");
        WorldObject nodeA = Get<WorldObject>("NodeA");
        // The switched node goes to the front of the queue, ahead of the factory switched earlier.
        Assert.Equal(new[] { nodeA, Factory }, world.revertQueue);
        Assert.Equal("Workers run the factory", world.ticker.headlines[0]);

        // NodeA has reverted by 10.5 s; the factory is still switched at 11.5 s and reverted by
        // 12.5 s.
        Do("wait 10.5");
        Assert.False(nodeA.isPostCapitalist);
        Assert.Equal(new[] { Factory }, world.revertQueue);
        // Back under a quarter of the posts, the first headline turns back.
        Assert.Equal("Profits up again", world.ticker.headlines[0]);
        Do("wait 1");
        Assert.True(Factory.isPostCapitalist);
        Do("wait 1");
        Assert.False(Factory.isPostCapitalist);
    }

    [Fact]
    public void TheTutorialGoesThroughItsStagesAndCloses()
    {
        Do("press StartButton", "press BeginWithTutorial");
        Assert.True(world.tutorialScreen.activeSelf);

        RightClick(100, 100);
        // Each step moves tutorialStage on: the right click to 2, switching both NodeA targets to
        // 3, linking them to 4.
        Assert.Equal(2, world.tutorialStage);
        Assert.True(world.tutorialObjects[1].activeSelf);

        Switch(100, 100);
        Switch(200, 100);
        Assert.Equal(3, world.tutorialStage);

        Link(100, 100, 200, 100);
        Assert.Equal(4, world.tutorialStage);
        Assert.True(world.tutorial4Alt.activeSelf);
        Assert.False(world.tutorialObjects[3].activeSelf);

        // Clicking (150, 250) at stage 4 hides both prompts and flashes; the screen closes between
        // 1.9 and 2.1 s later.
        Click(150, 250);
        Assert.False(Find("Stage4Prompt").activeSelf);
        Assert.False(Find("Stage4AltPrompt").activeSelf);
        Assert.True(Alpha("Stage4AltFlash") > 0.8f);
        Do("wait 1.9");
        Assert.True(world.tutorialScreen.activeSelf);
        Do("wait 0.2");
        Assert.False(world.tutorialScreen.activeSelf);
    }

    [Fact]
    public void ProgressRevealsDetailsTurnsHeadlinesAndCompletesOnce()
    {
        Begin();
        TickertapeScript ticker = world.ticker;
        LinkAndRelease(100, 100, 200, 100);
        LinkAndRelease(100, 200, 200, 200);
        Link(150, 100, 150, 200);
        Switch(150, 150);
        Do("down 1", "up 1", "wait 1.6");

        // Switching the top node counts three posts and shows three details.
        Assert.Equal(3, world.postCount);
        Assert.Equal(3, world.details.Count(d => d.activeSelf));
        Assert.Equal(new[] { "Workers run the factory", "Wages frozen", "Rents at record high" }, ticker.headlines);
        // The precarity spawn timer follows the count: 2.5 at three posts, 3.5 at four, 5 at six.
        Assert.Equal(2.5f, world.precaritySpawn.timer);

        Switch(100, 100);
        Assert.Equal(4, world.details.Count(d => d.activeSelf));
        Assert.Equal("Trams free for all", ticker.headlines[1]);
        Assert.Equal(3.5f, world.precaritySpawn.timer);
        // At four posts the first two office workers are hidden; at six all are.
        Assert.Equal(new[] { false, false, true, true }, world.officeWorkers.Select(w => w.activeSelf));

        Switch(200, 100);
        Switch(100, 200);
        Assert.Equal(ticker.communistHeadlines, ticker.headlines);
        Assert.Equal(5f, world.precaritySpawn.timer);
        Assert.All(world.officeWorkers, w => Assert.False(w.activeSelf));
        Assert.False(world.completeBackground.activeSelf);

        Switch(200, 200);
        // The seventh post completes the city: the completion background shows and a white flash
        // fades to nothing within a second.
        Assert.Equal(7, world.postCount);
        Assert.True(world.completeBackground.activeSelf);
        Assert.True(Alpha("WhiteFlash") > 0.9f);
        Do("wait 1");
        Assert.True(Alpha("WhiteFlash") <= 0);
    }
}
