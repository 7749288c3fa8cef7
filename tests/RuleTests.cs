/*
 * Checks single game rules on top of Play: how stars and money fall as time runs down, how tree
 * missions step from tree to tree and show earlier cuts as stumps, how the feed depends on the
 * rollers and the upgrade, and each location's mission clock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Theory]
    [InlineData(80, 2, 250)]
    [InlineData(95, 1, 100)]
    public void WinGivesFewerStarsAndLessMoneyWithLessTimeLeft(float waitFirst, int stars, int money)
    {
        StartGame(0, 0);
        // Money starts at 0 here. Waiting 80 seconds before driving leaves 2 stars and 250, and
        // waiting 95 seconds leaves 1 star and 100.
        PlayerLoop.Run(waitFirst);
        Hold("Vertical", 1, 10);
        Assert.Equal(stars, PlayerPrefs.GetInt("levelStars_0_0"));
        Assert.Equal(money, PlayerPrefs.GetInt("money"));
        Assert.Equal(stars, Enumerable.Range(0, 3).Count(s => SpriteOf("WinStar" + s) == "starEarned"));
    }

    [Fact]
    public void TreeCuttedGoesOnToTheNextTreeThenWins()
    {
        StartGame(0, 3);
        GrabableCar[] trees = MissionManager.Instance.targetTrees;
        Assert.True(trees[0].goodParkingPositions[0].activeSelf);
        Assert.False(trees[1].goodParkingPositions[0].activeSelf);
        // This call skips the harvesting itself. The first call activates the second tree's
        // parking areas and radar marker, and the second call wins.
        MissionManager.Instance.TreeCutted();
        Assert.True(trees[1].goodParkingPositions[0].activeSelf);
        Assert.False(Shown("WinPanel"));
        Assert.Contains(Map.Instance.objectsOnTheMap, o => o.WorldGO == trees[1].gameObject);
        MissionManager.Instance.TreeCutted();
        Assert.True(Shown("WinPanel"));
    }

    [Theory]
    [InlineData(3, 1)]
    [InlineData(4, 3)]
    public void TreesCutInEarlierLevelsShowOnlyTheirStumps(int mission, int stumps)
    {
        StartGame(1, mission);
        GrabableCar[] trees = MissionManager.Instance.forests[1].trees;
        Assert.All(trees, t => Assert.True(t.myStump.activeSelf));
        Assert.Equal(Enumerable.Range(0, 6).Select(i => i >= stumps), trees.Select(t => t.myTree.activeSelf));
        // Mission 3 finds 1 stump and mission 4 finds 3. The targets are the mission-minus-one
        // trees that follow the stumps, which for mission 4 is trees 3 to 5.
        Assert.Equal(trees.Skip(stumps).Take(mission - 1), MissionManager.Instance.targetTrees);
    }

    [Theory]
    [InlineData(0, 0.4f)]
    [InlineData(8, 1f)]
    public void FeedMovesOnlyWhileTheRollersHoldAndFasterWithTheUpgrade(int upgrade, float valueAfterSecond)
    {
        PlayerPrefs.SetFloat("vehicle_0_upgrade_3", upgrade);
        StartGame(0, 2);
        TowTruckControls arm = Vehicle.GetComponent<TowTruckControls>();
        arm.SetControls(TowTruckControls.ControlScheme.workWithTree);
        Hold("Feed", 1, 1);
        // Part 10 stays at 0 until the rollers have been held. After that, one second of feed
        // reaches 0.4 without the upgrade and 1 at level 8.
        Assert.Equal(0, arm.controlableParts[10].currentValue);
        Hold("Rollers", 1, 3);
        Hold("Feed", 1, 1);
        Assert.Equal(valueAfterSecond, arm.controlableParts[10].currentValue, 2);
    }

    [Fact]
    public void EachLocationTakesTenSecondsFromTheMissionsTime()
    {
        StartGame(3, 4);
        PlayerLoop.Run(1.01f);
        // Just over a second into location 3, mission 4, the timer shows 5:29, so the clock
        // started at 5:30.
        Assert.Equal("5:29", TextOf("Timer"));
    }
}
