using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's city and drives it with the example's own commands.</summary>
public abstract class Scene
{
    protected readonly worldManager world = City.Build();
    readonly Host host;

    protected Scene() { host = new Host(world, TextWriter.Null); }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            host.Execute(line);
    }

    protected static GameObject Find(string name) => Engine.Find(name);

    protected static T Get<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();

    protected void Click(float x, float y) => Do($"move {x} {y}", "down 0", "up 0");

    /// <summary>Four left clicks, one a frame apart: enough to switch.</summary>
    protected void Switch(float x, float y)
    {
        for (int i = 0; i < 4; i++)
            Click(x, y);
    }

    protected void RightClick(float x, float y) => Do($"move {x} {y}", "down 1", "up 1");

    /// <summary>Holds the right button 0.3 s over one point, moves to another and releases there.</summary>
    protected void Link(float x1, float y1, float x2, float y2) => Do($"move {x1} {y1}", "down 1", "wait 0.3", $"move {x2} {y2}", "wait 0.1", "up 1");

    /// <summary>Links the two targets of a node and releases its focus at once.</summary>
    protected void LinkAndRelease(float x1, float y1, float x2, float y2)
    {
        Link(x1, y1, x2, y2);
        Do("down 1", "up 1", "wait 1.6");
    }

    protected static float Alpha(string name) => Get<UnityEngine.UI.Image>(name)?.color.a ?? Get<UnityEngine.UI.Text>(name).color.a;
}
