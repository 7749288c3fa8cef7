// The game's two scenes, as the engine's scene files would hold them: objects, components, inspector values and the
// buttons' OnClick lists. Registered by build index (menu 0, game 1); the start and the tests load them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Pairs each build index with the method that creates that scene's objects, so the host's
    /// LoadLevel(0) builds the menu and index 1 builds the game.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(0, BuildMenu);
        SceneManager.Register(1, BuildGame);
    }

    // A touch on a button reaches the button in front: an active button child covering it (a location's lock).
    public static bool Click(string name)
    {
        // Buttons are looked up by object name; if two share a name, the first one found is used.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        // The cover is the last child that has a Button and is active in the hierarchy: while
        // Lock2 is active, a click on Location2 reaches the lock and calls BTN_TryToBuyLevel(1)
        // instead of BTN_SelectLocation(2).
        Button cover = button ? Enumerable.Range(0, button.transform.childCount).Select(i => button.transform.GetChild(i).GetComponent<Button>())
            .LastOrDefault(c => c && c.gameObject.activeInHierarchy) : null;
        if (cover)
            button = cover;
        // The covering button's own interactable flag decides, not the one asked for; a missing
        // name or a non-interactable button gives false, and the host then prints that it can't be
        // clicked.
        if (!button || !button.interactable)
            return false;
        button.onClick.Invoke();
        return true;
    }

    // Arm parts: name, axis, parent part (-1: the harvester), rotation or position between two limits (local Euler angles
    // or position), the part whose value it copies (-1: none).
    static readonly (string name, string axis, int parent, bool rotation, Vector3 a, Vector3 b, int copyFrom)[] ArmParts =
    {
        ("Boom", "Boom", -1, false, new Vector3(0, 2, 1), new Vector3(0, 5, 1), -1),
        ("Stick", "Stick", 0, false, new Vector3(0, 1, 1), new Vector3(0, 1, 5), -1),
        ("Rotator", "Rotator", 1, true, new Vector3(0, 0, 0), new Vector3(0, 90, 0), -1),
        ("Tilt", "Tilt", 2, true, new Vector3(0, 0, 0), new Vector3(90, 0, 0), -1),
        ("GrabberLeft", "Grabbers", 3, true, new Vector3(0, 0, -40), new Vector3(0, 0, 0), -1),
        ("GrabberRight", "Grabbers", 3, true, new Vector3(0, 0, 40), new Vector3(0, 0, 0), 4),
        ("Knives", "Grabbers", 3, true, new Vector3(0, 0, 30), new Vector3(0, 0, 0), 4),
        ("FeedRollerLeft", "Rollers", 3, false, new Vector3(-1, 0, 0), new Vector3(-0.5f, 0, 0), -1),
        ("FeedRollerRight", "Rollers", 3, false, new Vector3(1, 0, 0), new Vector3(0.5f, 0, 0), 7),
        ("MeasuringWheel", "Feed", 3, true, new Vector3(0, 0, 0), new Vector3(180, 0, 0), 10),
        ("Feed", "Feed", 3, false, new Vector3(0, 0, 0), new Vector3(0, -4, 0), -1),
    };

    /// <summary>
    /// A null parent leaves the object at the root, where the local position is also its world
    /// position; the active flag is set last, after the object is placed.
    /// </summary>
    static GameObject New(string name, Transform parent = null, Vector3 localPosition = default, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, Vector3 localPosition = default) where T : Component =>
        New(name, parent, localPosition).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        label.gameObject.SetActive(active);
        return label;
    }

    static Image Picture(string name, Transform parent, Sprite sprite)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// The listener is added before the object may be hidden, so a button built inactive keeps its
    /// listener; the GameObject is returned because the managers' fields hold GameObjects.
    /// </summary>
    static GameObject ButtonObject(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        button.gameObject.SetActive(active);
        return button.gameObject;
    }

    /// <summary>
    /// Tags the object and gives it a trigger volume of the given radius, returning the same object
    /// so the call can sit inside an array or a further AddComponent.
    /// </summary>
    static GameObject Trigger(GameObject go, string tag, float radius)
    {
        go.tag = tag;
        Collider volume = go.AddComponent<Collider>();
        volume.isTrigger = true;
        volume.radius = radius;
        return go;
    }

    static void BuildMenu()
    {
        Transform canvas = New("MenuCanvas").transform;
        GameObject main = New("MainScreen", canvas);
        // The level-select screen starts hidden; Play and Back below swap the two screens
        // directly, without a MenuManager method.
        GameObject levelSelect = New("LevelSelectScreen", canvas, default, false);
        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.mainScreen = main;
        menu.levelSelectScreen = levelSelect;

        Transform garage = main.transform;
        // Index 0 is the harvester model and 1 the truck model; the Left and Right buttons pass -1
        // and 1 to BTN_ChangeVehicle.
        menu.VehiclesOnScene = new[] { New("HarvesterModel"), New("TruckModel") };
        menu.BTN_Left = ButtonObject("Left", garage, () => menu.BTN_ChangeVehicle(-1));
        menu.BTN_Right = ButtonObject("Right", garage, () => menu.BTN_ChangeVehicle(1));
        menu.Text_VehicleName = Label("VehicleName", garage);
        ButtonObject("Shop", garage, () => menu.BTN_EnterShop(true));
        ButtonObject("LeaveShop", garage, () => menu.BTN_EnterShop(false));
        menu.UpgradeNames = new Text[4];
        menu.UpgradeBars = new Image[4];
        menu.UpgradeBarsPossible = new Image[4];
        menu.UpgradeCostsTexts = new Text[4];
        menu.UpgradeButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The loop index is copied into a fresh local on each pass, so each listener keeps its
            // own upgrade; capturing i itself would hand 4 to all four buttons.
            int upgrade = i;
            menu.UpgradeNames[i] = Label("UpgradeName" + i, garage);
            menu.UpgradeBars[i] = Add<Image>("UpgradeBar" + i, garage);
            menu.UpgradeBarsPossible[i] = Add<Image>("UpgradeBarPossible" + i, garage);
            menu.UpgradeCostsTexts[i] = Label("UpgradeCost" + i, garage);
            menu.UpgradeButtons[i] = ButtonObject("Upgrade" + i, garage, () => menu.BTN_TryToBuyUpgrade(upgrade));
        }
        menu.Text_Money = Label("Money", canvas);
        menu.BTN_BuyVehicle = ButtonObject("BuyVehicle", garage, menu.BTN_TryToBuyVehicle);
        menu.Text_BuyVehicleCost = Label("VehicleCost", menu.BTN_BuyVehicle.transform);
        menu.Image_PurchasedVehicle = Picture("Purchased", garage, new Sprite("purchased")).gameObject;
        menu.UnavailableSign = Label("Unavailable", garage, "Not available").gameObject;
        ButtonObject("Play", garage, () => { main.SetActive(false); levelSelect.SetActive(true); });
        ButtonObject("Quit", garage, menu.BTN_ApplicationQuit);

        Transform select = levelSelect.transform;
        // Three locks for four locations: location 0 has none, and the lock of location l sits at
        // index l-1 and passes l-1 to BTN_TryToBuyLevel, so Lock3 is LevelLocks[2] and calls
        // BTN_TryToBuyLevel(2).
        menu.LevelLocks = new GameObject[3];
        for (int l = 0; l < 4; l++)
        {
            int location = l;
            GameObject button = ButtonObject("Location" + l, select, () => menu.BTN_SelectLocation(location));
            // Each lock is a button child of its location button, which is what Click looks for
            // when it redirects a touch.
            if (l > 0)
                menu.LevelLocks[l - 1] = ButtonObject("Lock" + l, button.transform, () => menu.BTN_TryToBuyLevel(location - 1));
        }
        menu.starOn = new Sprite("starOn");
        menu.starOff = new Sprite("starOff");
        menu.singleLevels = new SingleLevel[7];
        // Seven level slots, each with three star pictures that start on starOff, a select button
        // and a Locked label that starts hidden.
        for (int i = 0; i < 7; i++)
        {
            int level = i;
            SingleLevel slot = menu.singleLevels[i] = Add<SingleLevel>("LevelSlot" + i, select);
            slot.stars = Enumerable.Range(0, 3).Select(s => Picture("Star" + level + "_" + s, slot.transform, menu.starOff)).ToArray();
            slot.buttonSelectLevel = ButtonObject("Level" + i, slot.transform, () => menu.BTN_SelectLevel(level));
            slot.buttonLocked = Label("Locked" + i, slot.transform, "Locked", false).gameObject;
        }
        menu.Button_QuickRace = ButtonObject("Start", select, menu.BTN_QuickRaceStart).GetComponent<Button>();
        ButtonObject("Back", select, () => { levelSelect.SetActive(false); main.SetActive(true); });

        GameObject music = New("MusicManager");
        // The music object is marked as a prefab and listed in the initiate component's prefab
        // array; its two sources start inactive, and each gets its AudioSource after the
        // MusicSources array is set.
        music.prefab = true;
        music.AddComponent<MusicManager>().MusicSources = new[] { New("Music0", music.transform, default, false), New("Music1", music.transform, default, false) };
        foreach (GameObject source in music.GetComponent<MusicManager>().MusicSources)
            source.AddComponent<AudioSource>();
        Add<initiate>("Initiate").prefab = new[] { music };
    }

    static void BuildGame()
    {
        MissionManager mission = Add<MissionManager>("GameManager");
        mission.gameObject.AddComponent<GameController>();
        mission.gameObject.AddComponent<CarRecovery>();
        // The camera sits 10 above the height shared by the saw mill, the target and the
        // harvester, all at x and z of 0.
        New("Main Camera", null, new Vector3(0, 60, 0)).AddComponent<Camera>().gameObject.tag = "MainCamera";
        mission.sawMill = New("SawMill", null, new Vector3(0, 50, 0));
        // The target shares its place with the harvester's start; the harvester's DrivingMission
        // keeps isActiv false, so only the truck, 100 units away, is set up to reach it and win.
        mission.targetPosition = New("Target", null, new Vector3(0, 50, 0));
        mission.targetTrees = new GrabableCar[0];

        // Forest l: the tractor's place, six trees ahead of it with their parking areas on its line, then the truck's.
        mission.forests = new MissionManager.Forest[4];
        for (int l = 0; l < 4; l++)
        {
            // Forests are 200 apart along x: forest 2 starts at (400, 50, 100), and its truck
            // parking place is 100 further along z, at (400, 50, 200).
            var origin = new Vector3(200 * l, 50, 100);
            MissionManager.Forest forest = mission.forests[l] = new MissionManager.Forest();
            forest.tractorPosition = New("TractorPosition" + l, null, origin);
            forest.truckParkingPlace = New("TruckParkingPlace" + l, null, origin + new Vector3(0, 0, 100));
            forest.trees = new GrabableCar[6];
            for (int i = 0; i < 6; i++)
            {
                // Tree i stands 4 to the right of the line and 20 + 10i ahead, so forest 0's trees
                // run from z 120 to 170; each parking area, 4 to the left, starts hidden.
                GrabableCar tree = forest.trees[i] = Add<GrabableCar>("Tree" + l + "_" + i, null, origin + new Vector3(4, 0, 20 + 10 * i));
                tree.myTree = New("Trunk", tree.transform, new Vector3(0, 5, 0));
                tree.myStump = New("Stump", tree.transform);
                tree.myLog = New("Log", tree.transform, new Vector3(0, 1, 0), false);
                tree.goodParkingPositions = new[] { Trigger(New("ParkingArea", tree.transform, new Vector3(-4, 0, 0), false), "GoodPosition", 2) };
            }
        }

        GameObject harvester = Vehicle("Harvester", new Vector3(0, 50, 0));
        mission.tractor = harvester;
        Transform body = harvester.transform;
        TowTruckControls arm = harvester.AddComponent<TowTruckControls>();
        arm.moveSound = Add<AudioSource>("ArmSound", body);
        arm.controlableParts = new TowTruckControls.ControlablePart[ArmParts.Length];
        for (int i = 0; i < ArmParts.Length; i++)
        {
            var p = ArmParts[i];
            // A parent index must come earlier in the table, because its part is read from the
            // array filled in earlier passes: the Stick hangs from the Boom's part, the Rotator
            // from the Stick's.
            Transform parent = p.parent < 0 ? body : arm.controlableParts[p.parent].part;
            // Each part starts at its limit A, and both limits are siblings of the part under the
            // same parent; copyValueFrom turns the -1 of a part without a source into 0, with
            // copyValue false beside it.
            arm.controlableParts[i] = new TowTruckControls.ControlablePart
            {
                name = p.name, axis = p.axis, isRotation = p.rotation, speedMultiplier = 0.5f,
                copyValue = p.copyFrom >= 0, copyValueFrom = System.Math.Max(p.copyFrom, 0),
                part = Pose(p.name, parent, p.rotation, p.a),
                limitA = Pose(p.name + "LimitA", parent, p.rotation, p.a),
                limitB = Pose(p.name + "LimitB", parent, p.rotation, p.b),
                dependsOn = new int[0], dependValues = new float[0]
            };
        }
        // the feed moves the tree only while the rollers hold it
        arm.controlableParts[10].dependsOn = new[] { 7 };
        // dependsOn and dependValues pair up by position: part 10, the Feed, has part 7, the left
        // feed roller, with the value 1.
        arm.controlableParts[10].dependValues = new[] { 1f };
        // Seven schemes in the order given; Scheme turns each list of part indexes into an on/off
        // flag per arm part, and the none scheme has every flag off.
        arm.activeParts = new[]
        {
            Scheme(TowTruckControls.ControlScheme.none),
            Scheme(TowTruckControls.ControlScheme.moveArmToGrab, 0, 1, 2, 3),
            Scheme(TowTruckControls.ControlScheme.moveGrabbers, 4, 5, 6),
            Scheme(TowTruckControls.ControlScheme.moveArmToWorkWithTree, 0, 1, 2, 3),
            Scheme(TowTruckControls.ControlScheme.workWithTree, 7, 8, 9, 10),
            Scheme(TowTruckControls.ControlScheme.moveArmToRCCWithTree, 0, 1, 2, 3),
            Scheme(TowTruckControls.ControlScheme.moveArmToDefault, 0, 1, 2, 3, 7, 8),
        };

        ParkedLogTruck parked = Add<ParkedLogTruck>("ParkedTruck");
        mission.parkedTruck = parked.gameObject;
        // The unload place lies 12 behind the truck's origin, starts hidden and is tagged
        // UnloadHere.
        parked.ParkingPlace = Trigger(New("UnloadPlace", parked.transform, new Vector3(0, 0, -12), false), "UnloadHere", 2);
        // The solid and the ghost log slots share three heights, 2, 2.6 and 3.2, and all start
        // hidden.
        parked.LogsSolid = Enumerable.Range(0, 3).Select(i => New("LogSlot" + i, parked.transform, new Vector3(0, 2 + 0.6f * i, 0), false)).ToArray();
        parked.LogsEthernal = Enumerable.Range(0, 3).Select(i => New("LogSlotGhost" + i, parked.transform, new Vector3(0, 2 + 0.6f * i, 0), false)).ToArray();

        Transform ui = New("GameCanvas").transform;
        // The harvester's TruckModes and the parked truck are given references to each other here.
        TruckModes modes = harvester.AddComponent<TruckModes>();
        modes.towTruckControls = arm;
        modes.parkedLogTruck = parked;
        parked.truckModes = modes;
        // The grab point hangs from the Feed part (index 10), so it moves with the feed; the
        // sawing pack hangs from the Tilt part (index 3) and starts hidden.
        modes.grabPoint = New("GrabPoint", arm.controlableParts[10].part).transform;
        modes.packSawing = New("SawingPack", arm.controlableParts[3].part, default, false);
        modes.commonControls = new[] { Label("ArmControls", ui, "Arm axes: Boom, Stick, Rotator, Tilt", false).gameObject };
        modes.grabControls = new[] { Label("GrabberControls", ui, "Grabber axis: Grabbers", false).gameObject };
        modes.workWithTreeControls = new[] { Label("ProcessingControls", ui, "Processing axes: Rollers, Feed", false).gameObject };
        modes.moveTreeToTruckControls = new[] { Label("TransportControls", ui, "Arm axes: Boom, Stick, Rotator, Tilt, Rollers", false).gameObject };
        modes.AfterGrabControls = new GameObject[0];
        modes.FinalControls = new GameObject[0];
        // Each entry pairs a state with part indexes and values, split by Req into parallel
        // arrays: moveArmsToGrab lists parts 1 and 3, the Stick and the Tilt, each with 1.
        modes.controlValuesReqs = new[]
        {
            Req(TruckModes.State.moveArmsToGrab, (1, 1), (3, 1)),
            Req(TruckModes.State.grabbing, (4, 1)),
            Req(TruckModes.State.moveArmForTreeRolling, (0, 1), (3, 0)),
            Req(TruckModes.State.treeRollingUp, (10, 1)),
            Req(TruckModes.State.treeRollingDown, (10, 0)),
            Req(TruckModes.State.moveArmForLogMoveToTruck, (0, 0), (1, 0)),
            Req(TruckModes.State.unGrabbing, (4, 0)),
            Req(TruckModes.State.moveArmToDefault, (0, 0), (1, 0), (3, 0), (7, 0)),
        };
        harvester.AddComponent<DrivingMission>();
        SmallWheelsControls wheels = harvester.AddComponent<SmallWheelsControls>();
        wheels.littleWheels = new[] { New("SmallWheel0", body, new Vector3(-1, 0, -2)).transform, New("SmallWheel1", body, new Vector3(1, 0, -2)).transform };
        wheels.rotationSpeed = new[] { new Vector3(360, 0, 0), new Vector3(360, 0, 0) };
        wheels.partSystem = Add<ParticleSystem>("Dust", body);
        wheels.rollingAudio = Add<AudioSource>("RollingSound", body);
        Rope hose = Add<Rope>("Hose", body, new Vector3(0, 2, 0));
        hose.target = arm.controlableParts[3].part;
        hose.lengthMultiplier = 1;

        mission.truck = Vehicle("Truck", new Vector3(0, 50, -100));
        mission.truck.AddComponent<DrivingMission>().isActiv = true;

        UIManager manager = Add<UIManager>("UIManager", ui);
        manager.RCCCanvas = Add<Canvas>("DrivingControls", ui);
        manager.parkingNearTreeButton = ButtonObject("Park", ui, manager.BTN_StartParking, false);
        manager.grabTreeButton = ButtonObject("Grab", ui, manager.BTN_GrabTheTree, false);
        manager.cutTreeButton = ButtonObject("Cut", ui, manager.BTN_CutTheTree, false);
        manager.workWithTreeButton = ButtonObject("WorkWithTree", ui, manager.BTN_WorkWithTree, false);
        manager.driveWithTreeButton = ButtonObject("Drive", ui, manager.BTN_Drive, false);
        manager.allTruckModes = new[] { modes };
        manager.tutorialText = Label("Tutorial", ui);
        manager.timerText = Label("Timer", ui);
        manager.treeOnMap = new Sprite("tree");
        manager.targetOnMap = new Sprite("target");
        // The three stars start on the starEmpty sprite, with starEarned kept as a separate sprite
        // on the panel; the panel is hidden only after its children are built.
        WinPanel win = manager.winPanel = Add<WinPanel>("WinPanel", ui);
        win.starEarned = new Sprite("starEarned");
        win.stars = Enumerable.Range(0, 3).Select(s => Picture("WinStar" + s, win.transform, new Sprite("starEmpty"))).ToArray();
        win.timeLeft = Label("WinTimeLeft", win.transform);
        win.reward = Label("WinReward", win.transform);
        win.gameObject.SetActive(false);
        manager.LosePanel = Label("LosePanel", ui, "Time is up", false).gameObject;
        ButtonObject("ExtraTime", manager.LosePanel.transform, mission.ExtraTimeReward);
        ButtonObject("Respawn", ui, manager.BTN_Respawn);

        Map map = Add<Map>("Radar", ui);
        map.Kx = map.Ky = 0.5f;
        // 10000 is the square of the circle radius of 100 set on the next line.
        map.RadarSqrRadius = 10000;
        map.CircleRadarRadius = 100;
        map.BackGround = RectObject("RadarBackground", map.transform);
        map.PlayersMark = RectObject("PlayerMark", map.transform);
        // A prefab marker carrying a RectTransform and an Image; the target marker below is built
        // by hand instead and is the list's one entry.
        map.objOnMap = new GameObject("Marker", typeof(RectTransform), typeof(Image)) { prefab = true };
        // The target marker hangs under the radar background, which is why Program.Show lists it
        // as a radar line and not as a picture.
        RectTransform targetMarker = RectObject("TargetMarker", map.BackGround);
        targetMarker.gameObject.AddComponent<Image>().sprite = manager.targetOnMap;
        map.objectsOnTheMap = new List<Map.ObjectOnTheMap>
        {
            new Map.ObjectOnTheMap { MapGO = targetMarker.gameObject, MapTr = targetMarker, WorldGO = mission.targetPosition, WorldTr = mission.targetPosition.transform }
        };

        // Traffic: a ring road of waypoints around the saw mill, with a brake zone, and a lake beside it.
        GameObject car = New("CarBot");
        // The car prefab carries Car, CriminalStats with its Tube child, a Rigidbody and a
        // Collider, and is Traffic's only entry.
        car.AddComponent<Car>();
        car.AddComponent<CriminalStats>().MyTube = New("Tube", car.transform);
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.prefab = true;
        Add<Traffic>("Traffic").CriminalPrefab = new[] { car };
        // Rotating (0, 50, 80) by 45k degrees about y keeps the height at 50 and the distance at
        // 80: WP0 is at (0, 50, 80) and WP2 at (80, 50, 0).
        WP[] road = Enumerable.Range(0, 8).Select(k => Add<WP>("WP" + k, null, Quaternion.Euler(0, 45 * k, 0) * new Vector3(0, 50, 80))).ToArray();
        for (int k = 0; k < road.Length; k++)
        {
            // Adding the length before the modulo keeps the index positive: WP0's previous is (0 +
            // 8 - 1) % 8 = 7, and WP7's next is 8 % 8 = 0.
            road[k].next_wps = new List<Transform> { road[(k + 1) % road.Length].transform };
            road[k].prev_wps = new[] { road[(k + road.Length - 1) % road.Length].transform };
        }
        // The brake zone is centred on WP2, at (80, 50, 0), with a radius of 15.
        Trigger(New("BrakeZone", null, road[2].transform.position), "Untagged", 15).AddComponent<breakzone>();
        // The lake's centre is about 72 from the mill, so its 10-radius trigger reaches the
        // straight stretch between WP6 and WP7, about 3 from its centre.
        Trigger(New("Lake", null, new Vector3(-60, 50, 40)), "Untagged", 10).AddComponent<UnderWaterRestore>();
    }

    static GameObject Vehicle(string name, Vector3 position)
    {
        GameObject vehicle = New(name, null, position);
        vehicle.AddComponent<RCCCarControllerV2>();
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<Collider>();
        vehicle.AddComponent<RespawnFromUnderwater>();
        return vehicle;
    }

    /// <summary>
    /// Rotation parts get their value as a local Euler rotation and stay at the parent's origin;
    /// other parts get it as a local position and keep the default rotation.
    /// </summary>
    static Transform Pose(string name, Transform parent, bool rotation, Vector3 value)
    {
        Transform t = New(name, parent).transform;
        if (rotation)
            t.localRotation = Quaternion.Euler(value);
        else
            t.localPosition = value;
        return t;
    }

    /// <summary>
    /// The GameObject is created with a RectTransform, so its transform can be cast to one; it is
    /// placed under the parent without setting a position.
    /// </summary>
    static RectTransform RectObject(string name, Transform parent)
    {
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent);
        return rect;
    }

    /// <summary>
    /// Scheme(moveGrabbers, 4, 5, 6) gives eleven flags, true only at 4, 5 and 6; the name is the
    /// enum member's text.
    /// </summary>
    static TowTruckControls.ActivePart Scheme(TowTruckControls.ControlScheme scheme, params int[] parts) => new TowTruckControls.ActivePart
    {
        name = scheme.ToString(), controlScheme = scheme, parts = Enumerable.Range(0, ArmParts.Length).Select(parts.Contains).ToArray()
    };

    /// <summary>
    /// Splits the pairs into two parallel arrays, so valueIndexes[k] and values[k] belong together;
    /// sqrLimits is always empty.
    /// </summary>
    static TruckModes.ControlValuesReq Req(TruckModes.State state, params (int part, float value)[] reqs) => new TruckModes.ControlValuesReq
    {
        state = state, valueIndexes = reqs.Select(r => r.part).ToArray(), values = reqs.Select(r => r.value).ToArray(), sqrLimits = new float[0]
    };
}
