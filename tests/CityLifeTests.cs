/*
 * Checks the city's background behaviour by stepping the scene with Do("wait 0.02") and reading
 * positions, renderer states and components of named objects. Closest is the shared probe: for
 * each target point it keeps the least distance a moving object reached before it was destroyed or
 * time ran out, so a test can prove an object passed a point without catching the exact frame. At
 * and Under turn names into positions and into the game objects carrying a component, which is how
 * the tests count boxes, cars, trams and headlines. Some tests then switch an object and check
 * that its activity stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 to 19: what runs in the city by itself.</summary>
public class CityLifeTests : Scene
{
    /// <summary>Runs frames for the given seconds and returns the closest the object came to each point.</summary>
    float[] Closest(GameObject go, float seconds, params Vector3[] points)
    {
        // Starting every entry at float.MaxValue lets the first measured distance replace it; an
        // object that is gone before its first measurement leaves MaxValue, which fails any "<
        // 0.3" check.
        float[] closest = points.Select(p => float.MaxValue).ToArray();
        // The go != null test uses Unity's overloaded equality, so a destroyed object ends the
        // loop and the distances already taken are kept; the frame count is seconds over
        // Host.FrameTime, rounded.
        for (int frame = 0; frame < Math.Round(seconds / Host.FrameTime) && go != null; frame++)
        {
            Do("wait 0.02");
            for (int i = 0; i < points.Length && go != null; i++)
                closest[i] = Math.Min(closest[i], Vector3.Distance(go.transform.position, points[i]));
        }
        return closest;
    }

    static Vector3 At(string name) => Find(name).transform.position;

    /// <summary>
    /// GetComponentsInChildren also returns the named object's own component and, by default, only
    /// active ones; an object with two T components appears twice.
    /// </summary>
    static GameObject[] Under<T>(string name) where T : Component => Find(name).GetComponentsInChildren<T>().Select(c => c.gameObject).ToArray();

    [Fact]
    public void EachNodeGetsAnElbowOfThreeSegmentsToEachOfItsFirstTwoTargets()
    {
        Transform[] segments = Under<Renderer>("Links").Select(g => g.transform).ToArray();

        // Eighteen is three segments for each of two targets on three nodes; segments 0 to 2 form
        // the first elbow, their x stepping 137.5, 125, 112.5 at z 100, 12.5 apart.
        Assert.Equal(18, segments.Length);
        Assert.Equal(new Vector3(137.5f, 0, 100), segments[0].position);
        Assert.Equal(26, segments[0].localScale.x);
        Assert.Equal(new Vector3(125, 0, 100), segments[1].position);
        Assert.Equal(new Vector3(112.5f, 0, 100), segments[2].position);
        Assert.Equal(26, segments[2].localScale.x);
        // NodeTop is vertical: its segments run along z, toward NodeA as toward NodeB.
        Assert.Equal(new Vector3(150, 0, 137.5f), segments[12].position);
        Assert.Equal(26, segments[12].localScale.z);
        Assert.Equal(new Vector3(150, 0, 112.5f), segments[14].position);
        Assert.Equal(26, segments[14].localScale.z);
        Assert.Equal(26, segments[15].localScale.z);
    }

    [Fact]
    public void FactorySmokeAlternatesUntilTheFactoryIsSwitched()
    {
        Renderer smoke1 = Get<Renderer>("Smoke1"), smoke2 = Get<Renderer>("Smoke2");
        int flips = 0;
        // 260 frames of 0.02 s is 5.2 s, so 9 to 11 flips means the smoke alternates about every
        // half second, and the two renderers must differ on every frame.
        for (int frame = 0; frame < 260; frame++)
        {
            bool before = smoke1.enabled;
            Do("wait 0.02");
            Assert.NotEqual(smoke1.enabled, smoke2.enabled);
            if (smoke1.enabled != before)
                flips++;
        }
        Assert.InRange(flips, 9, 11);

        Do("press BeginWithoutTutorial");
        // (100, 100) is the factory, the same point PlayTests switches; two seconds later both
        // smoke renderers are off and the animation reports stopped.
        Switch(100, 100);
        Do("wait 2");
        Assert.False(smoke1.enabled || smoke2.enabled);
        Assert.True(Get<FactoryAnimation>("Smoke").isStopped);
    }

    [Fact]
    public void BoxesTravelTheirLegsAndGoAndAStoppedLineSpawnsNothing()
    {
        GameObject box = Under<CarScript>("Line").Single();
        // One box must pass within 0.3 of the line end, the loading point and the truck in 4.3 s,
        // be destroyed, and have been followed by a new box.
        float[] closest = Closest(box, 4.3f, At("LineEnd"), At("Loading"), At("Truck"));

        Assert.All(closest, d => Assert.True(d < 0.3f));
        Assert.True(box == null);
        Assert.NotEmpty(Under<CarScript>("Line"));

        Do("press BeginWithoutTutorial");
        Switch(100, 100);
        // Five seconds after the switch no box is left under Line.
        Do("wait 5");
        Assert.Empty(Under<CarScript>("Line"));
    }

    [Fact]
    public void PrecarityWorkersFallOffTheEndAndVanishTenSecondsLater()
    {
        GameObject worker = Under<CarScript>("PrecarityLine").Single();
        float[] closest = Closest(worker, 3.1f, At("PrecarityEnd"));

        Assert.True(closest[0] < 0.3f);
        // At the end the worker is handed to physics: non-kinematic rigidbody and enabled
        // collider, so a second later it is below y 0, and 10.1 s after reaching the end it is
        // destroyed.
        Assert.False(worker.GetComponent<Rigidbody>().isKinematic);
        Assert.True(worker.GetComponent<Collider>().enabled);
        Do("wait 1");
        Assert.True(worker.transform.position.y < 0);
        Do("wait 9.1");
        Assert.True(worker == null);
    }

    [Fact]
    public void CarsCrossTheHighwayBothWaysAndTramsRunThreeCarsOnBothTracks()
    {
        GameObject[] cars = Under<CarScript>("Traffic");
        GameObject car = cars[0];
        // Some car starts exactly at the second lane's start while cars[0] is followed to the
        // first lane's end, covering both directions.
        Assert.Contains(cars, c => c.transform.position.Equals(At("Lane2Start")));
        float[] closest = Closest(car, 5.1f, At("Lane1End"));

        Assert.True(closest[0] < 0.3f);
        Assert.True(car == null);

        Do("wait 1");
        GameObject[] trams = Under<CarScript>("Trams");
        // Euler angles and z positions are compared exactly, with no tolerance.
        Assert.Contains(trams, t => t.name == "TramMid(Clone)" && t.transform.eulerAngles.z == 270);
        Assert.Contains(trams, t => t.name == "TramFront(Clone)" && t.transform.eulerAngles.z == 180);
        Assert.Contains(trams, t => t.transform.position.z == 104);
        Assert.Contains(trams, t => t.transform.position.z == 108);
    }

    [Fact]
    public void SwitchingTheHighwayClearsItsCarsTheDestroyedOnesIncluded()
    {
        HighwayController traffic = Get<HighwayController>("Traffic");
        // Six seconds lets a car reach its end and be destroyed while its entry stays in
        // traffic.cars, where it now reads as null; the switch below must still stop the highway.
        Do("wait 6", "press BeginWithoutTutorial");
        Assert.Contains(traffic.cars, c => c == null);

        // (200, 100) is the highway, the second target PlayTests switches.
        Switch(200, 100);
        Do("wait 3");

        Assert.True(traffic.isStopped);
        Assert.Empty(Under<CarScript>("Traffic"));
    }

    [Fact]
    public void AMannequinRidesTheBeltToTheTrashAndIsDestroyed()
    {
        GameObject mannequin = Find("Mannequin1");
        Do("wait 3.1");
        Assert.True(Vector3.Distance(mannequin.transform.position, At("BeltStart")) < 0.5f);
        // Mannequin2 already stands at the belt start, the spot Mannequin1 has reached after 3.1
        // s.
        Assert.Equal(At("BeltStart"), At("Mannequin2"));

        float[] closest = Closest(mannequin, 6.2f, At("BeltEnd"), At("Trash"));

        Assert.All(closest, d => Assert.True(d < 0.3f));
        Assert.True(mannequin == null);
    }

    [Fact]
    public void TheGemTurnsAboutZ()
    {
        Do("wait 1");

        // About a quarter turn in one second, accepted between 88 and 92 degrees.
        Assert.InRange(Find("Gem").transform.eulerAngles.z, 88f, 92f);
    }

    [Fact]
    public void HeadlinesCrossTheTickerOneAfterAnotherAndCycle()
    {
        List<string> seen = new List<string>();
        GameObject first = Under<TextMesh>("Ticker").Single();
        // The first headline must reach the ticker's end within 4.1 s before the cycle is
        // recorded.
        Assert.True(Closest(first, 4.1f, At("TickerEnd"))[0] < 0.3f);
        for (int frame = 0; frame < 800; frame++)
        {
            Do("wait 0.02");
            GameObject[] headlines = Under<TextMesh>("Ticker");
            // Assert.Single on every frame proves a headline appears only after the previous one
            // is gone.
            Assert.Single(headlines);
            string text = headlines[0].GetComponent<TextMesh>().text;
            // Only changes of text are appended, so 800 frames (16 s) give one entry per headline
            // shown; the fourth entry repeating the first shows the list cycles.
            if (seen.Count == 0 || seen[seen.Count - 1] != text)
                seen.Add(text);
        }

        Assert.Equal(new[] { "Profits up again", "Wages frozen", "Rents at record high", "Profits up again" }, seen);
    }

    [Fact]
    public void TheCommuterFollowsHomeToOfficeInTenSeconds()
    {
        GameObject worker = Find("OfficeWorker1");
        // (240, 0, 260) is 10 short of the goal along x; passing it by 9.9 s, not yet at the goal,
        // then exactly at the goal 0.2 s later pins the trip to about ten seconds.
        float[] closest = Closest(worker, 9.9f, new Vector3(240, 0, 260));
        Assert.True(closest[0] < 0.2f);
        Assert.NotEqual(new Vector3(250, 0, 260), worker.transform.position);

        Do("wait 0.2");
        Assert.Equal(new Vector3(250, 0, 260), worker.transform.position);

        // Setting off again stops the worker's own tween, not the ticker's.
        Transform headline = Under<TextMesh>("Ticker").Single().transform;
        float x = headline.position.x;
        // NextGoal starts a new tween on the worker; iTween.Begin only ends tweens on the same
        // object, so the headline keeps moving.
        worker.GetComponent<Scheduler>().NextGoal();
        Do("wait 0.1");
        Assert.NotEqual(x, headline.position.x);
    }

    [Fact]
    public void FindPathWalksTheFewestHopRouteAndStopsAtItsEnd()
    {
        findPath finder = Get<findPath>("PathFinder");
        // The route is already computed before any frame runs: A, B, E.
        Assert.Equal(new[] { "WaypointA", "WaypointB", "WaypointE" }, finder.route.Select(w => w.name));

        float[] closest = Closest(finder.gameObject, 9, At("WaypointB"), At("WaypointC"));

        Assert.True(closest[0] < 0.1f);
        // Never coming within 10 of C shows the walker goes from B on to E.
        Assert.True(closest[1] > 10);
        Assert.True(Vector3.Distance(finder.transform.position, At("WaypointE")) < 0.1f);
    }

    [Fact]
    public void PredefinedPathWalksItsRouteInOrder()
    {
        GameObject walker = Find("RouteWalker");
        Assert.True(Closest(walker, 3.1f, At("WaypointC"))[0] < 0.1f);
        Assert.True(Vector3.Distance(walker.transform.position, At("WaypointD")) > 0.5f);

        Do("wait 4");
        Assert.True(Vector3.Distance(walker.transform.position, At("WaypointD")) < 0.1f);
    }

    [Fact]
    public void RandomPathKeepsGoingAndDrawsOutsByTheirPercentages()
    {
        randomPath wanderer = Get<randomPath>("Wanderer");
        Do("wait 0.1");
        // After 0.1 s the wanderer's target is no longer WaypointA.
        Assert.NotEqual("WaypointA", wanderer.target.name);

        WayPoint a = Get<WayPoint>("WaypointA");
        // Prefilling the three names makes any other waypoint throw on lookup, and F must stay at
        // zero draws.
        Dictionary<string, int> counts = new Dictionary<string, int> { ["WaypointB"] = 0, ["WaypointC"] = 0, ["WaypointF"] = 0 };
        for (int i = 0; i < 10000; i++)
            counts[a.getNextWaypoint(true).name]++;

        // Ranges of 300 either side of 7000 and 3000 accept a 70/30 split over 10000 draws.
        Assert.InRange(counts["WaypointB"], 6700, 7300);
        Assert.InRange(counts["WaypointC"], 2700, 3300);
        Assert.Equal(0, counts["WaypointF"]);
    }
}
