// Does the part of a Unity scene file: builds the city in code, with one of each of the game's
// components and every field that the scripts read set as the scene would set it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class City
{
    /// <summary>Empties the engine's scene and builds the city in it; returns its worldManager.</summary>
    public static worldManager Build()
    {
        // Reset clears the scene's top-level list and pending coroutines and reseeds Random with
        // 1, so a second call to Build starts from an empty scene and makes the same random draws.
        Engine.Reset();

        // Engine's Camera casts rays straight down from this object's height of 100 and takes the
        // pointer's x and y as world x and z, so pointer coordinates match the ground coordinates
        // used below.
        GameObject camera = Thing("MainCamera", null, 150, 100, 150);
        Camera cam = camera.AddComponent<Camera>();
        BlurOptimized blur = camera.AddComponent<BlurOptimized>();

        worldManager world = Thing("World", null, 0, 0, 0).AddComponent<worldManager>();
        world.animationTime = 0.5f;
        world.animations = new List<FactoryAnimation>();
        world.revertQueue = new List<WorldObject>();
        world.revertTimer = 10;
        world.totalCount = 7;
        world.cam = cam;
        world.camBlur = blur;

        GameObject canvas = Thing("Canvas", null, 0, 0, 0);
        GUIManager gui = canvas.AddComponent<GUIManager>();
        gui.fadeSpeed = 1;
        gui.greyOverlay = Picture("GreyOverlay", canvas, 0);
        gui.nodeFocusText = Label("FocusText", canvas, 0, "");
        gui.nodeFocusImage = Picture("FocusImage", canvas, 0);
        gui.whiteFlash = Picture("WhiteFlash", canvas, 0);
        // It is made with no parent, so it sits at the origin. Prefab then takes it out of the
        // scene, so it never updates and only its clones show.
        gui.tooltipOverlay = Engine.Prefab(Picture("TooltipOverlay", null, 1).gameObject);
        world.guiManager = gui;

        // The title is the one label that starts visible: the other alpha-1 labels are inactive or
        // sit under an inactive parent, and every picture starts at alpha 0.
        world.titleScreen = Label("TitleScreen", canvas, 1, "Post-capitalist city: Start / Exit").gameObject;
        world.tutorialPrompt = Label("TutorialPrompt", canvas, 1, "Play the tutorial? Yes / No").gameObject;
        world.tutorialPrompt.SetActive(false);
        world.tutorialScreen = Thing("TutorialScreen", canvas, 0, 0, 0);
        world.tutorialScreen.SetActive(false);
        // Every stage is created inactive and only the first is switched on below. Because their
        // parent tutorialScreen is off, none of them shows until that screen is turned on.
        world.tutorialObjects = new GameObject[] {
            Stage("Stage1", world.tutorialScreen, "Right-click a building to read about it"),
            Stage("Stage2", world.tutorialScreen, "Left-click a building four times to switch it"),
            Stage("Stage3", world.tutorialScreen, "Hold the right button over two buildings to link them"),
            Stage("Stage4", world.tutorialScreen, "Linked: click anywhere to go on") };
        // The alternative fourth stage is kept out of tutorialObjects, in its own field, and stays
        // inactive.
        world.tutorial4Alt = Stage("Stage4Alt", world.tutorialScreen, "Linked a switch node: click it four times to switch it, anywhere to go on");
        world.tutorialObjects[0].SetActive(true);
        world.completeBackground = Label("CompleteBackground", canvas, 1, "The city has been switched").gameObject;
        world.completeBackground.SetActive(false);
        world.tickertapeCam = Thing("TickerCam", null, 150, 50, 0);
        world.tickertapeCam.SetActive(false);
        world.raycastBlock = Thing("RaycastBlock", null, 150, 50, 150);
        // The slab is 400 by 1 by 400 around (150, 50, 150), so it covers x and z from -50 to 350.
        // A downward ray from height 100 meets it at distance 49.5 and a building's top face, at y
        // 5, at 95. Physics.Raycast keeps the nearest hit, so while this object is active it takes
        // every ray over that area.
        world.raycastBlock.transform.localScale = new Vector3(400, 1, 400);
        world.raycastBlock.AddComponent<Collider>();

        world.details = new GameObject[4];
        for (int i = 0; i < world.details.Length; i++)
        {
            // Four hidden cubes of size 5 stand in a row at z 250: i = 0 to 3 gives x 60, 120, 180
            // and 240.
            world.details[i] = Shape("Detail" + (i + 1), null, 60 + 60 * i, 0, 250, 5);
            world.details[i].SetActive(false);
        }

        RaycastManager rays = Thing("Raycaster", null, 0, 0, 0).AddComponent<RaycastManager>();
        rays.cam = cam;
        rays.guiManager = gui;
        rays.manager = world;

        // Factory: smoke and a production line whose boxes travel two more legs.
        WorldObject factory = Building(world, rays, "Factory", 100, 100, "Workshop", "Factory: long hours, owned by few");
        // Thing sets the world position before parenting and keeps it, so the smoke is at (105,
        // 15, 95), above the factory's top at y 5. These coordinates are not offsets from the
        // factory.
        FactoryAnimation smoke = Thing("Smoke", factory.gameObject, 105, 15, 95).AddComponent<FactoryAnimation>();
        smoke.manager = world;
        smoke.smoke1 = Shape("Smoke1", smoke.gameObject, 105, 20, 95, 3).GetComponent<Renderer>();
        smoke.smoke2 = Shape("Smoke2", smoke.gameObject, 105, 25, 95, 3).GetComponent<Renderer>();
        // Only the first puff renders at the start, because the second's renderer is off.
        smoke.smoke2.enabled = false;
        // Start and end run from x 90 to 110 at height 6, which is the factory block's full width.
        // The destinations below lie 10 north of the end (Loading) and then 10 further east
        // (Truck).
        ProductionLineConveyer line = Thing("Line", factory.gameObject, 100, 6, 100).AddComponent<ProductionLineConveyer>();
        line.startPos = Thing("LineStart", line.gameObject, 90, 6, 100).transform;
        line.endPos = Thing("LineEnd", line.gameObject, 110, 6, 100).transform;
        line.destinations = new Transform[] { Thing("Loading", line.gameObject, 110, 6, 110).transform, Thing("Truck", line.gameObject, 120, 6, 110).transform };
        line.timer = 2;
        line.speed = 2;
        // Instantiate copies components member by member, so every box clone gets multiStage and
        // shares this legTime array. The array has two entries, as many as there are destinations.
        CarScript box = Engine.Prefab(Shape("Box", null, 0, 0, 0, 1)).AddComponent<CarScript>();
        box.multiStage = true;
        box.legTime = new float[] { 1, 1 };
        line.boxPrefab = box.gameObject;

        // Highway: cars both ways, and trams on two tracks.
        WorldObject highway = Building(world, rays, "Highway", 200, 100, "Greenway", "Highway: a car for everyone who can pay");
        HighwayController traffic = Thing("Traffic", highway.gameObject, 200, 6, 100).AddComponent<HighwayController>();
        // Lanes gives an eastward lane from (190,6,96) to (210,6,96) and a westward lane from
        // (210,6,100) to (190,6,100). Both span the Highway block, which runs from x 190 to 210.
        // The tuple below hands them out in that order as start and end of each side.
        Transform[] lanes = Lanes(traffic.gameObject, "Lane", 96, 100);
        (traffic.spawn1a, traffic.spawn1b, traffic.spawn2a, traffic.spawn2b) = (lanes[0], lanes[1], lanes[2], lanes[3]);
        // The car cube becomes a prefab before its CarScript is added. The component still sits on
        // the prefab object, so every clone carries it.
        traffic.carPrefab = Engine.Prefab(Shape("Car", null, 0, 0, 0, 1));
        traffic.carPrefab.AddComponent<CarScript>();
        traffic.leftTimer = 2;
        traffic.rightTimer = 3;
        traffic.cars = new List<GameObject>();
        TramScript trams = Thing("Trams", highway.gameObject, 200, 6, 106).AddComponent<TramScript>();
        // Tram tracks use the same x span at z 104 and 108, beside the car lanes at 96 and 100, so
        // no track shares a z with a lane.
        Transform[] tracks = Lanes(trams.gameObject, "Track", 104, 108);
        (trams.spawn1a, trams.spawn1b, trams.spawn2a, trams.spawn2b) = (tracks[0], tracks[1], tracks[2], tracks[3]);
        trams.tramFront = Engine.Prefab(Shape("TramFront", null, 0, 0, 0, 1));
        trams.tramFront.AddComponent<CarScript>();
        trams.tramMid = Engine.Prefab(Shape("TramMid", null, 0, 0, 0, 1));
        trams.tramMid.AddComponent<CarScript>();
        trams.speed = 6;
        trams.leftTimer = 10;
        trams.rightTimer = 12;
        trams.midTimer = 0.4f;
        trams.endTimer = 0.8f;
        trams.cars = new List<GameObject>();

        // Fashion: a belt that carries a mannequin to the trash.
        WorldObject fashion = Building(world, rays, "Fashion", 100, 200, "ClothingSwap", "Fashion: worn once, thrown away");
        // The belt runs from x 90 to 110 at z 200. The trash point and both mannequins sit 8 units
        // north, at z 208, with the mannequins at x 92 and 94 near the belt's start.
        FashionController belt = Thing("Belt", fashion.gameObject, 100, 6, 200).AddComponent<FashionController>();
        belt.startOfBelt = Thing("BeltStart", belt.gameObject, 90, 6, 200).transform;
        belt.endOfBelt = Thing("BeltEnd", belt.gameObject, 110, 6, 200).transform;
        belt.trashPosition = Thing("Trash", belt.gameObject, 110, 6, 208).transform;
        belt.timer = 3;
        belt.beltTime = 4;
        belt.man1 = Shape("Mannequin1", belt.gameObject, 92, 6, 208, 2).AddComponent<MannequinScript>();
        belt.man2 = Shape("Mannequin2", belt.gameObject, 94, 6, 208, 2).AddComponent<MannequinScript>();

        // Bank: a spinning gem.
        WorldObject bank = Building(world, rays, "Bank", 200, 200, "CommonsBank", "Bank: money makes money");
        // The gem at y 12 sits above the bank's top face at y 5, because Building gives the bank a
        // height of 10 centred on the ground.
        Shape("Gem", bank.gameObject, 200, 12, 200, 3).AddComponent<GemAnim>().speed = 90;

        // Each node sits midway between its two targets: NodeA at x 150 between the factory (100)
        // and the highway (200), and NodeB likewise at z 200. Building gets empty tooltip text for
        // a node, and the three strings here go to its NodeManager.
        NodeManager nodeA = Node(world, rays, "NodeA", 150, 100, factory, highway, false, "Production and transport",
            "Link: production and transport", "Workshops on the tram line");
        NodeManager nodeB = Node(world, rays, "NodeB", 150, 200, fashion, bank, false, "Consumption and money",
            "Link: consumption and money", "Swap shops and a commons bank");
        // NodeTop's targets are the WorldObjects on the same objects as the NodeA and NodeB
        // managers, and it sits midway at z 150. It is the only node whose targets differ in z
        // rather than x, and the only one given vertical = true.
        NodeManager nodeTop = Node(world, rays, "NodeTop", 150, 150, nodeA.GetComponent<WorldObject>(), nodeB.GetComponent<WorldObject>(), true,
            "The whole city", "Link: the whole city", "A city run by those who live in it");
        nodeTop.GetComponent<WorldObject>().isTopLevel = true;
        world.nodes = new NodeManager[] { nodeA, nodeB, nodeTop };
        // Only NodeA is listed as a tutorial switch node.
        rays.tutorialSwitchNodes = new NodeManager[] { nodeA };

        GameObject links = Thing("Links", null, 0, 0, 0);
        LinkManager linkManager = links.AddComponent<LinkManager>();
        linkManager.manager = world;
        linkManager.linkPrefab = Engine.Prefab(Shape("Link", null, 0, 0, 0, 1));
        links.AddComponent<LinkHolder>().linkObjects = new List<GameObject>();

        TickertapeScript ticker = Thing("Ticker", null, 150, 0, 20).AddComponent<TickertapeScript>();
        // The ticker runs from x 250 to x 50 at z 20, which spans the city's buildings from east
        // to west.
        ticker.start = Thing("TickerStart", ticker.gameObject, 250, 0, 20).transform;
        ticker.end = Thing("TickerEnd", ticker.gameObject, 50, 0, 20).transform;
        // The headline object is a prefab before its TextMesh is added, and its clones get the
        // TextMesh through Instantiate's component copy.
        ticker.textPrefab = Engine.Prefab(Thing("Headline", null, 0, 0, 0));
        ticker.textPrefab.AddComponent<TextMesh>();
        ticker.speed = 4;
        ticker.timer = 5;
        ticker.capitalistHeadlines = new string[] { "Profits up again", "Wages frozen", "Rents at record high" };
        ticker.communistHeadlines = new string[] { "Workers run the factory", "Trams free for all", "Homes for everyone" };
        world.ticker = ticker;

        // The precarity line: its workers fall off the end.
        ProductionLineConveyer precarity = Thing("PrecarityLine", null, 300, 6, 300).AddComponent<ProductionLineConveyer>();
        precarity.startPos = Thing("PrecarityStart", precarity.gameObject, 290, 6, 300).transform;
        precarity.endPos = Thing("PrecarityEnd", precarity.gameObject, 310, 6, 300).transform;
        precarity.destinations = new Transform[0];
        GameObject worker = Engine.Prefab(Shape("FallingWorker", null, 0, 0, 0, 1));
        worker.AddComponent<CarScript>();
        // Engine's gravity step skips kinematic bodies, so a worker only falls once isKinematic is
        // cleared. Its disabled collider keeps Physics.Raycast from hitting it.
        worker.AddComponent<Rigidbody>().isKinematic = true;
        worker.AddComponent<Collider>().enabled = false;
        precarity.boxPrefab = worker;
        precarity.multiplePrefabs = true;
        // prefabs holds only the same worker as boxPrefab, so there is one choice whichever of the
        // two is used.
        precarity.prefabs = new GameObject[] { worker };
        precarity.fallAtEnd = true;
        precarity.timer = 2.5f;
        precarity.speed = 3;
        world.precaritySpawn = precarity;

        // Office workers; the first commutes from home to the office.
        world.officeWorkers = new GameObject[4];
        // The four workers stand at x 240, 244, 248 and 252 on z 250.
        for (int i = 0; i < world.officeWorkers.Length; i++)
            world.officeWorkers[i] = Shape("OfficeWorker" + (i + 1), null, 240 + 4 * i, 0, 250, 1);
        // The first worker is moved onto the first point of the HomeToOffice path, and only it
        // gets a Scheduler.
        world.officeWorkers[0].transform.position = new Vector3(240, 0, 280);
        world.officeWorkers[0].AddComponent<Scheduler>().manager = world;
        iTweenPath path = Thing("Paths", null, 0, 0, 0).AddComponent<iTweenPath>();
        path.pathName = "HomeToOffice";
        // The path goes from home at z 280 south 20 units to z 260, then 10 east to x 250.
        path.nodes = new List<Vector3> { new Vector3(240, 0, 280), new Vector3(240, 0, 260), new Vector3(250, 0, 260) };

        GameObject glow = Thing("GlowLight", null, 150, 80, 150);
        world.glowLight = glow.AddComponent<GlowLight>();
        // GlowLight and the Light it is given share one object.
        world.glowLight.mainLight = glow.AddComponent<Light>();

        // Waypoints: a short way (A, B, E) and a long way (A, C, D, E); F is an out at 0 %.
        GameObject waypoints = Thing("Waypoints", null, 440, 0, 100);
        WayPoint a = Waypoint("WaypointA", waypoints, 400, 100), b = Waypoint("WaypointB", waypoints, 440, 100),
            c = Waypoint("WaypointC", waypoints, 400, 130), d = Waypoint("WaypointD", waypoints, 440, 130),
            e = Waypoint("WaypointE", waypoints, 480, 100), f = Waypoint("WaypointF", waypoints, 380, 100);
        // The order of calls is the draw order. Random.Range(0, 100) gives 0 to 99: draws 0 to 29
        // go to C, and draws 30 to 99 drop to 0 to 69, all under B's 70. For example, 45 becomes
        // 15, which gives B. F's 0 can never take a draw, because the draw never goes negative.
        Out(a, c, 30); Out(a, b, 70); Out(a, f, 0);
        // Every other out is at 100, so the way on from B, C and D is fixed and E leads back to A.
        // Draws therefore take A, B, E seven times in ten and A, C, D, E three times in ten.
        Out(b, e, 100); Out(c, d, 100); Out(d, e, 100); Out(e, a, 100);
        // The finder, walker and wanderer all start on WaypointA's spot at (400, 0, 100), each
        // with speed 10.
        findPath finder = Shape("PathFinder", null, 400, 0, 100, 1).AddComponent<findPath>();
        finder.start = a;
        finder.end = e;
        finder.speed = 10;
        predefinedPath walker = Shape("RouteWalker", null, 400, 0, 100, 1).AddComponent<predefinedPath>();
        // The fixed route lists A, C and D, the first three points of the long way.
        walker.route = new WayPoint[] { a, c, d };
        walker.speed = 10;
        randomPath wanderer = Shape("Wanderer", null, 400, 0, 100, 1).AddComponent<randomPath>();
        wanderer.target = a;
        wanderer.speed = 10;

        return world;
    }

    /// <summary>
    /// The position is set before parenting, and SetParent keeps it, so x, y and z are world
    /// coordinates whatever the parent. With no parent, the constructor has already put the object
    /// at the top of the scene.
    /// </summary>
    static GameObject Thing(string name, GameObject parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        if (parent != null)
            go.transform.SetParent(parent.transform, true);
        return go;
    }

    /// <summary>An object where its parent is, as UI elements sit on their canvas or tooltip.</summary>
    static GameObject OnParent(string name, GameObject parent)
    {
        // With no parent, the object goes to the origin.
        Vector3 p = parent == null ? new Vector3() : parent.transform.position;
        return Thing(name, parent, p.x, p.y, p.z);
    }

    /// <summary>A visible cube of the given size.</summary>
    static GameObject Shape(string name, GameObject parent, float x, float y, float z, float size)
    {
        // The cube is uniform at first; Building reshapes it afterwards. The MeshRenderer is what
        // Describe prints as a renderer.
        GameObject go = Thing(name, parent, x, y, z);
        go.transform.localScale = new Vector3(size, size, size);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// The picture is white at the given alpha: 0 is invisible and 1 is fully opaque.
    /// </summary>
    static Image Picture(string name, GameObject parent, float alpha)
    {
        Image image = OnParent(name, parent).AddComponent<Image>();
        image.color = new Color(1, 1, 1, alpha);
        return image;
    }

    static Text Label(string name, GameObject parent, float alpha, string text)
    {
        Text label = OnParent(name, parent).AddComponent<Text>();
        label.color = new Color(1, 1, 1, alpha);
        label.text = text;
        return label;
    }

    /// <summary>A tutorial stage: its prompt, which hides at the end, and a white flash.</summary>
    static GameObject Stage(string name, GameObject screen, string text)
    {
        // Each stage sits at the origin under the screen and starts inactive, with its flash
        // invisible and its prompt opaque.
        GameObject stage = Thing(name, screen, 0, 0, 0);
        stage.SetActive(false);
        TutorialFlash flash = stage.AddComponent<TutorialFlash>();
        flash.fadeSpeed = 1;
        flash.whiteFlash = Picture(name + "Flash", stage, 0);
        flash.hideObject = Label(name + "Prompt", stage, 1, text).gameObject;
        return stage;
    }

    /// <summary>A tooltip on layer 11, which highlighting leaves alone.</summary>
    static TooltipManager Tooltip(GameObject owner, GUIManager gui, string text)
    {
        Vector3 p = owner.transform.position;
        // For a building at (100, 0, 100), the tooltip sits at (100, 30, 115), which is 30 up and
        // 15 north.
        GameObject tip = Thing(owner.name + "Tooltip", owner, p.x, 30, p.z + 15);
        TooltipManager tooltip = tip.AddComponent<TooltipManager>();
        tooltip.manager = gui;
        tooltip.imageElements = new Image[] { Picture(owner.name + "TooltipPanel", tip, 0) };
        tooltip.textElements = new Text[] { Label(owner.name + "TooltipText", tip, 0, text) };
        // GetComponentsInChildren only visits active objects. The tip and its two children were
        // just made and are active, so all three get layer 11.
        foreach (Transform t in tip.GetComponentsInChildren<Transform>())
            t.gameObject.layer = 11;
        return tooltip;
    }

    /// <summary>A world object 20 units wide, tagged tooltip, with its hidden counterpart.</summary>
    static WorldObject Building(worldManager world, RaycastManager rays, string name, float x, float z, string counterName, string text)
    {
        GameObject go = Shape(name, null, x, 0, z, 20);
        // The 20-unit cube is flattened to 20 by 10 by 20, so the box, and the collider that takes
        // its localScale, runs from y -5 to 5.
        go.transform.localScale = new Vector3(20, 10, 20);
        go.tag = "tooltip";
        go.AddComponent<Collider>();
        WorldObject wo = go.AddComponent<WorldObject>();
        wo.manager = world;
        wo.rayManager = rays;
        wo.tooltipManager = Tooltip(go, world.guiManager, text);
        // The counterpart sits on the same spot at the same size, hidden, with no tag, collider or
        // tooltip.
        wo.counterPart = Shape(counterName, null, x, 0, z, 20);
        wo.counterPart.SetActive(false);
        return wo;
    }

    /// <summary>A node over two targets, hidden until linked, with a counterpart of its own.</summary>
    static NodeManager Node(worldManager world, RaycastManager rays, string name, float x, float z, WorldObject target1, WorldObject target2,
        bool vertical, string title, string capitalistText, string postCapitalistText)
    {
        // The node starts as a 20-unit Building with counterpart name plus Post and no tooltip
        // text, and is then shrunk to a 10-unit cube.
        WorldObject wo = Building(world, rays, name, x, z, name + "Post", "");
        wo.transform.localScale = new Vector3(10, 10, 10);
        wo.counterPart.transform.localScale = new Vector3(10, 10, 10);
        // With renderer and collider off, the node neither shows nor stops a raycast until they
        // are turned on.
        wo.GetComponent<Renderer>().enabled = false;
        wo.GetComponent<Collider>().enabled = false;
        wo.isNode = true;
        // The counterpart's NodeManager gets only its manager; it has no targets or texts.
        wo.counterPart.AddComponent<NodeManager>().manager = world;
        NodeManager node = wo.gameObject.AddComponent<NodeManager>();
        node.manager = world;
        node.targetObject1 = target1;
        node.targetObject2 = target2;
        node.vertical = vertical;
        node.titleText = title;
        node.capitalistTooltipText = capitalistText;
        node.postCapitalistTooltipText = postCapitalistText;
        return node;
    }

    /// <summary>Two lanes across the Highway, the first eastward at z1, the second westward at z2: start and end of each.</summary>
    static Transform[] Lanes(GameObject owner, string lane, float z1, float z2) => new[] {
        Thing(lane + "1Start", owner, 190, 6, z1).transform, Thing(lane + "1End", owner, 210, 6, z1).transform,
        Thing(lane + "2Start", owner, 210, 6, z2).transform, Thing(lane + "2End", owner, 190, 6, z2).transform };

    static WayPoint Waypoint(string name, GameObject parent, float x, float z)
    {
        WayPoint point = Thing(name, parent, x, 0, z).AddComponent<WayPoint>();
        // The list starts empty so that Out can add to it.
        point.outs = new List<WayPointPercent>();
        return point;
    }

    /// <summary>
    /// Outs are appended, so the order of Out calls is the order getNextWaypoint walks them.
    /// </summary>
    static void Out(WayPoint from, WayPoint to, int percent) => from.outs.Add(new WayPointPercent { waypoint = to, percent = percent });
}
