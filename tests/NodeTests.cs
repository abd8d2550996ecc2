/*
 * Exercises a node between two targets: holding over both to focus it, switching it, releasing it,
 * and the top node that joins NodeA and NodeB. xUnit creates a new instance for each test, so the
 * constructor presses through the start screen, skipping the tutorial, before every test. Points
 * (100, 100) and (200, 100) are NodeA's targets with NodeA at (150, 100); (100, 200) and (200,
 * 200) are linked for NodeB, and (150, 150) is switched for the top node.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 8 and 9: linking two objects through their node, and the node's focus.</summary>
public class NodeTests : Scene
{
    public NodeTests() { Do("press StartButton", "press BeginWithoutTutorial"); }

    [Fact]
    public void HoldingOverTwoTargetsShowsTheirNodeWithItsTitle()
    {
        Link(100, 100, 200, 100);

        Assert.True(Get<Renderer>("NodeA").enabled);
        Assert.True(Get<Collider>("NodeA").enabled);
        Assert.Equal(1, Alpha("NodeATooltipPanel"));
        Assert.Equal("Production and transport", world.guiManager.nodeFocusText.text);
        // The overlay and focus text fade in, so they are read after 0.3 s.
        Do("wait 0.3");
        Assert.True(Alpha("GreyOverlay") >= 0.3f);
        Assert.True(Alpha("FocusText") > 0.5f);
    }

    [Fact]
    public void APairThatNoNodeJoinsActivatesNothing()
    {
        // (100, 100) and (200, 200) lie on a diagonal that no node joins.
        Link(100, 100, 200, 200);
        Do("wait 0.5");

        foreach (NodeManager node in world.nodes)
            Assert.False(node.GetComponent<Collider>().enabled);
        Assert.False(world.inMenu);
        Assert.Equal(0, Alpha("GreyOverlay"));
    }

    [Fact]
    public void TheFocusedNodePausesTheWorldSwitchesOnFourHitsAndIsReleasedByAClickElsewhere()
    {
        Link(100, 100, 200, 100);
        NodeManager nodeA = world.nodes[0];
        Assert.True(nodeA.isFocus);

        // While a node has the focus, hovering the Fashion object at (100, 200) does not mark it
        // as under the mouse.
        Do("move 100 200", "wait 0.1");
        Assert.False(Get<WorldObject>("Fashion").mouseOver);

        Switch(150, 100);
        Assert.True(Find("NodeAPost").activeSelf);
        Assert.Equal("Workshops on the tram line", Get<UnityEngine.UI.Text>("NodeATooltipText").text);
        Assert.Equal(0.5f, Alpha("GreyOverlay"));

        // A click on the factory while focused leaves its green at 1, so no hit tint; it starts a
        // release during which inMenu stays true, over within 1.5 s.
        Click(100, 100);
        Assert.Equal(1, Get<Renderer>("Factory").material.color.g);
        Assert.True(world.inMenu);
        Do("wait 1.5");
        Assert.False(world.inMenu);
        Assert.False(nodeA.isFocus);
    }

    [Fact]
    public void AFocusFadeEndsTheFadeTheOtherWay()
    {
        Link(100, 100, 200, 100);
        Do("wait 0.2");
        Click(300, 50);
        Do("wait 1");

        Assert.Equal(0, Alpha("FocusText"));
        Assert.Equal(0, Alpha("FocusImage"));

        // Fade in, start the fade-out, fade in again 0.1 s later: the last fade-in must end the
        // running fade-out, or the alphas would not reach 1 and 0.5.
        world.guiManager.FadeInText();
        Do("wait 1");
        world.guiManager.FadeFocusText();
        Do("wait 0.1");
        world.guiManager.FadeInText();
        Do("wait 1");
        Assert.True(Alpha("FocusText") >= 1);
        Assert.True(Alpha("FocusImage") >= 0.5f);
    }

    [Fact]
    public void ARightClickReleasesTheFocusAndClicksDuringTheReleaseAreIgnored()
    {
        Link(100, 100, 200, 100);

        // The right click starts the release, so the four hits of Switch land during it and NodeA
        // stays unswitched.
        RightClick(150, 100);
        Switch(150, 100);

        Assert.False(Get<WorldObject>("NodeA").isPostCapitalist);
        Do("wait 1.5");
        Assert.False(world.inMenu);
    }

    [Fact]
    public void TheTopNodesSwitchDeactivatesItsNodesAndKeepsTheirTargetsSwitched()
    {
        WorldObject factory = Get<WorldObject>("Factory");
        Switch(100, 100);
        // Switching the factory queues it for reverting; the top node's switch must take it out of
        // the queue.
        Assert.Contains(factory, world.revertQueue);
        LinkAndRelease(100, 100, 200, 100);
        LinkAndRelease(100, 200, 200, 200);

        // Linking the two nodes' points focuses the third node, the top one.
        Link(150, 100, 150, 200);
        Assert.True(world.nodes[2].isFocus);
        Switch(150, 150);

        foreach (string name in new[] { "NodeA", "NodeB" })
        {
            Assert.False(Get<Renderer>(name).enabled);
            Assert.False(Get<Collider>(name).enabled);
        }
        Assert.DoesNotContain(factory, world.revertQueue);
        Do("wait 12");
        Assert.True(factory.isPostCapitalist);
        Assert.True(Find("Workshop").activeSelf);
    }

    [Fact]
    public void ANodeDeactivatedByTheTopNodeRefusesALaterLink()
    {
        LinkAndRelease(100, 100, 200, 100);
        LinkAndRelease(100, 200, 200, 200);
        Link(150, 100, 150, 200);
        Switch(150, 150);
        // A right-button press and release, then 1.6 s, ends the top node's focus before NodeA is
        // tried again.
        Do("down 1", "up 1", "wait 1.6");

        Link(100, 100, 200, 100);

        Assert.False(Get<Collider>("NodeA").enabled);
        Assert.False(world.inMenu);
    }
}
