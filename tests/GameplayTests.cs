using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine's state is global: one test at a time, each from cleared player prefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    static readonly string[] Axes = { "Vertical", "Horizontal", "Boom", "Stick", "Rotator", "Tilt", "Grabbers", "Rollers", "Feed" };

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        foreach (string axis in Axes)
            CrossPlatformInputManager.SetAxis(axis, 0);
        // A win or a loss leaves the time scale at 0, and scaled frame time would then freeze
        // every later test's loop.
        Time.timeScale = 1;
        Scenes.Register();
    }

    protected static void Load(int scene)
    {
        // One frame runs right after the load, so the new scene has had an update before the test
        // reads or clicks anything.
        Application.LoadLevel(scene);
        PlayerLoop.Frame();
    }

    protected static void StartGame(int location, int mission)
    {
        // The game scene learns which location and mission to play from these two prefs, so they
        // are set before scene 1 loads.
        PlayerPrefs.SetInt("currentLocation", location);
        PlayerPrefs.SetInt("levelCurrent", mission);
        Load(1);
    }

    protected static void Hold(string axis, float value, float seconds)
    {
        CrossPlatformInputManager.SetAxis(axis, value);
        PlayerLoop.Run(seconds);
        CrossPlatformInputManager.SetAxis(axis, 0);
    }

    protected static void Click(string name) => Assert.True(Scenes.Click(name), name + " can't be clicked");
    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden panel counts as not shown. A null
    /// result converts to false.
    /// </summary>
    protected static bool Shown(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static string SpriteOf(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;
    protected static Transform Vehicle => MissionManager.Instance.controlableVehicle.transform;
}

public class GameplayTests : Play
{
    [Fact]
    public void FirstStartOpensBothVehiclesAndTheFirstLevelsAndShowsTheGarage()
    {
        Load(0);
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle_open_1"));
        // A value of 0 marks an open level with no stars and -1 a locked one. In each of the four
        // locations, only the first mission starts open.
        for (int l = 0; l < 4; l++)
        {
            Assert.Equal(0, PlayerPrefs.GetInt("levelStars_" + l + "_0"));
            Assert.All(Enumerable.Range(1, 6), i => Assert.Equal(-1, PlayerPrefs.GetInt("levelStars_" + l + "_" + i)));
        }
        Assert.Equal("Log Harvester", TextOf("VehicleName"));
        Assert.Equal("Wood processing", TextOf("UpgradeName3"));
        Assert.Equal("0", TextOf("Money"));
        Assert.False(Shown("Left"));
        Click("Right");
        Assert.Equal("Truck", TextOf("VehicleName"));
        Assert.Equal("Max speed", TextOf("UpgradeName0"));
        Assert.True(Shown("TruckModel"));
        Assert.False(Shown("HarvesterModel"));
    }

    [Fact]
    public void ShopSellsAnUpgradeForItsCostAndRefusesWithoutTheMoney()
    {
        Load(0);
        // Money is set after the load, so the shop reads it from the pref. With 250, the first
        // step costs 100, leaving 150 and a bar at 1 of 8. The second step costs 200 and is
        // refused, so money stays at 150 and the upgrade stays at level 1.
        PlayerPrefs.SetInt("money", 250);
        Assert.False(Shown("Upgrade2"));
        Click("Shop");
        Click("Upgrade2");
        Assert.Equal("150", TextOf("Money"));
        Assert.Equal(1f / 8, GameObject.Find("UpgradeBar2").GetComponent<Image>().fillAmount);
        Assert.Equal("200", TextOf("UpgradeCost2"));
        Click("Upgrade2");
        Assert.Equal(150, PlayerPrefs.GetInt("money"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("vehicle_0_upgrade_2"));
    }

    [Fact]
    public void LocationLockIsBoughtWithTheMoneyAndStaysWithout()
    {
        Load(0);
        // With 700, location 1 is bought for 600. The remaining 100 can't buy location 2, which
        // keeps its lock and leaves the money unchanged. Clicking an owned location selects it.
        PlayerPrefs.SetInt("money", 700);
        Click("Play");
        Click("Location1");
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
        Assert.False(Shown("Lock1"));
        Click("Location2");
        Assert.True(Shown("Lock2"));
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
        Click("Location1");
        Assert.Equal(1, PlayerPrefs.GetInt("currentLocation"));
    }

    [Fact]
    public void SelectedLocationShowsItsStarsAndLocksAndStartsTheChosenMission()
    {
        PlayerPrefs.SetInt("level_open_0", 1);
        Load(0);
        // These stars are set after the menu has loaded and still show up, so they are read when
        // the location is clicked. A value of 2 gives two lit stars and one dark star.
        PlayerPrefs.SetInt("levelStars_1_0", 2);
        PlayerPrefs.SetInt("levelStars_1_1", 0);
        Click("Play");
        Click("Location1");
        Assert.Equal(new[] { "starOn", "starOn", "starOff" }, new[] { SpriteOf("Star0_0"), SpriteOf("Star0_1"), SpriteOf("Star0_2") });
        Assert.True(Shown("Level1"));
        Assert.False(Shown("Level2"));
        Assert.True(Shown("Locked2"));
        Click("Level1");
        Click("Start");
        PlayerLoop.Frame();
        Assert.Equal(1, MissionManager.Instance.locationIndex);
        Assert.Equal(1, MissionManager.Instance.missionIndex);
        Assert.Equal("Truck", Vehicle.name);
        // Positions are compared as strings because Vector3.ToString rounds to one decimal, which
        // absorbs small float error.
        Assert.Equal(new Vector3(200, 50, 200).ToString(), MissionManager.Instance.targetPosition.transform.position.ToString());
    }

    [Fact]
    public void BackInTheMenuTheLevelSelectOfThatLocationOpens()
    {
        Load(0);
        // Returning from a game in location 2 opens that location's level select instead of the
        // main screen, and the fromGame pref is back at 0.
        StartGame(2, 0);
        PlayerPrefs.SetInt("levelStars_2_0", 1);
        Load(0);
        Assert.True(Shown("LevelSelectScreen"));
        Assert.False(Shown("MainScreen"));
        Assert.Equal("starOn", SpriteOf("Star0_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("fromGame"));
    }

    [Fact]
    public void DrivingToTheTargetWinsStarsMoneyAndTheNextLevel()
    {
        PlayerPrefs.SetInt("money", 100);
        // Ten seconds at full throttle reach the target with plenty of time left. The result is
        // three stars and a reward of 500 on top of the 100 already held. The next level opens
        // with 0 stars and the game pauses.
        StartGame(0, 0);
        Hold("Vertical", 1, 10);
        Assert.True(Shown("WinPanel"));
        Assert.All(new[] { "WinStar0", "WinStar1", "WinStar2" }, s => Assert.Equal("starEarned", SpriteOf(s)));
        Assert.Equal("500", TextOf("WinReward"));
        Assert.Equal(600, PlayerPrefs.GetInt("money"));
        Assert.Equal(3, PlayerPrefs.GetInt("levelStars_0_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelStars_0_1"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HarvestingMissionPutsTheLogOnTheTruckAndWins()
    {
        StartGame(0, 2);
        GameObject log = MissionManager.Instance.targetTrees[0].myLog;
        // a brake zone that the harvester leaves inside the tree's parking area keeps the tree to park at
        GameObject.Find("BrakeZone").transform.position = new Vector3(0, 50, 103);
        Hold("Vertical", 1, 2);
        Click("Park");
        PlayerLoop.Run(6);
        Hold("Stick", 1, 3);
        Hold("Tilt", 1, 3);
        Click("Grab");
        Hold("Grabbers", 1, 3);
        Click("Cut");
        PlayerLoop.Run(3.2f);
        Hold("Boom", 1, 3);
        Hold("Tilt", -1, 3);
        Click("WorkWithTree");
        Hold("Rollers", 1, 3);
        Hold("Feed", 1, 3);
        PlayerLoop.Run(4.2f);
        // After cutting and feeding, the log is active and the trunk has no parent, which is how
        // GrabableCar.StartFalling leaves it.
        Assert.True(log.activeSelf);
        Assert.True(MissionManager.Instance.targetTrees[0].myTree.transform.parent == null);
        Hold("Feed", -1, 3);
        Hold("Boom", -1, 3);
        Hold("Stick", -1, 3);
        Click("Drive");
        // The harvester drives to the truck, parks, and opens the grabbers and rollers. The log
        // lands in the truck's first slot and its own object is hidden. Driving off then wins.
        Hold("Vertical", 1, 6.8f);
        Click("Park");
        PlayerLoop.Run(6);
        Hold("Grabbers", -1, 3);
        Hold("Rollers", -1, 3);
        PlayerLoop.Run(3);
        Assert.True(Shown("LogSlot0"));
        Assert.False(log.activeSelf);
        Click("Drive");
        Assert.True(Shown("WinPanel"));
    }

    [Fact]
    public void AtZeroTimeTheGamePausesAndExtraTimeResumesWithAMinute()
    {
        StartGame(0, 0);
        // After 120 seconds the mission clock runs out. ExtraTime hides the lose panel, and just
        // over a second later the timer reads 0:59, so the clock restarted from one minute.
        PlayerLoop.Run(120);
        Assert.True(Shown("LosePanel"));
        Assert.Equal(0, Time.timeScale);
        Click("ExtraTime");
        Assert.False(Shown("LosePanel"));
        PlayerLoop.Run(1.01f);
        Assert.Equal("0:59", TextOf("Timer"));
    }

    [Fact]
    public void RadarMarkersFollowTheirObjectsAndStayOnTheEdgeOutOfRange()
    {
        StartGame(0, 0);
        // A marker's screen position is the background's offset plus the marker's own offset. The
        // first map object starts 50 above the centre.
        Vector2 Marker() => Map.Instance.BackGround.anchoredPosition + Map.Instance.objectsOnTheMap[0].MapTr.anchoredPosition;
        Assert.Equal(new Vector2(0, 50).ToString(), Marker().ToString());
        Hold("Vertical", 1, 4);
        // Four seconds at the controller's 10 units a second cover 40 units toward the object, and
        // the marker comes 20 map units closer.
        Assert.Equal(new Vector2(0, 30).ToString(), Marker().ToString());
        StartGame(1, 0);
        // In location 1 the object is out of range. The marker sits 100 from the centre (10000
        // squared) and keeps its direction, with x twice y.
        Assert.Equal(10000, Marker().x * Marker().x + Marker().y * Marker().y, 1);
        Assert.Equal(2, Marker().x / Marker().y, 2);
    }

    [Fact]
    public void RespawnAndWaterPutTheVehicleUprightAtTheNearestWaypoint()
    {
        StartGame(0, 0);
        Vehicle.position = new Vector3(70, 50, 10);
        Vehicle.rotation = Quaternion.Euler(30, 90, 20);
        // Respawn drops pitch and roll, keeps the 90 degree heading and moves the vehicle to a
        // waypoint near where it stood.
        Click("Respawn");
        Assert.Equal("(80.0, 55.0, 0.0)", Vehicle.position.ToString());
        Assert.Equal(new Vector3(0, 90, 0).ToString(), Vehicle.eulerAngles.ToString());
        Vehicle.position = GameObject.Find("Lake").transform.position;
        // A single frame in the lake is enough for the vehicle to be moved back to a waypoint.
        PlayerLoop.Frame();
        Assert.Equal("(-56.6, 55.0, 56.6)", Vehicle.position.ToString());
    }

    [Fact]
    public void TrafficCarsSpawnOnWaypointsAroundTheCameraAndDriveOn()
    {
        StartGame(0, 0);
        Car[] cars = Object.FindObjectsOfType<Car>();
        Assert.Equal(6, cars.Length);
        Transform camera = Camera.main.transform;
        var start = new Dictionary<Car, Transform>();
        foreach (Car car in cars)
        {
            start[car] = Object.FindObjectsOfType<WP>().Single(wp => (wp.transform.position - car.transform.position).sqrMagnitude < 0.1f).transform;
            Vector3 fromCamera = car.transform.position - camera.position;
            // Cars spawn between about 63 and 224 units from the camera across the ground, with no
            // criminal stats and their first child hidden.
            Assert.InRange(fromCamera.x * fromCamera.x + fromCamera.z * fromCamera.z, 4000, 50000);
            Assert.Null(car.GetComponent<CriminalStats>());
            Assert.False(car.transform.GetChild(0).gameObject.activeSelf);
        }
        PlayerLoop.Run(2);
        foreach (Car car in cars)
        {
            // After two seconds, each car is 5 to 17 units from its spawn and heading for the
            // first next waypoint of its start.
            Assert.Same(start[car].GetComponent<WP>().next_wps[0], car.current_wp);
            Assert.InRange((start[car].position - car.transform.position).magnitude, 5, 17);
        }
        cars[0].transform.position = GameObject.Find("BrakeZone").transform.position;
        PlayerLoop.Frame();
        Vector3 before = cars[0].transform.position;
        PlayerLoop.Run(1);
        Assert.True(cars[0].inBrakeZone);
        // Inside the brake zone, a car covers about 3 units in one second.
        Assert.Equal(3, (cars[0].transform.position - before).magnitude, 1);
    }

    [Fact]
    public void FullCycleTaskExpandsIntoItsSixTasksAndTheirObjectsFollow()
    {
        Mission mission = new GameObject("Mission").AddComponent<Mission>();
        GameObject truck = new GameObject("Truck"), tree = new GameObject("Tree");
        mission.tasks = new List<Mission.Task> { Mission.Task.driveTruck, Mission.Task.fullCycle };
        mission.taskObjects = new List<GameObject> { truck, tree };
        // This runs without a scene. fullCycle is replaced by the six tasks from driveTractor to
        // moveArmToDefault, and its object is repeated once for each, while driveTruck keeps its
        // truck.
        mission.SetStartParameters();
        Assert.Equal(new[] { Mission.Task.driveTruck, Mission.Task.driveTractor, Mission.Task.parking, Mission.Task.grabTree,
            Mission.Task.workWithTree, Mission.Task.putTreeInTruck, Mission.Task.moveArmToDefault }, mission.tasks);
        Assert.Equal(new[] { truck }.Concat(Enumerable.Repeat(tree, 6)), mission.taskObjects);
    }
}
