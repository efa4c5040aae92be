/*
 * Exercises the level flow by sending input commands through Do and asserting on the text that
 * Do("show") returns, along with the car body, the saved prefs and the level manager's state. Each
 * test drives the car with tap, axis and run steps. It then checks how parking works, how passing
 * checkpoints completes and unlocks levels, how a failed level stays failed with its timer held,
 * and how level -1 starts nothing.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
    [Fact]
    public void CarParksAfterStayingInTheSpot()
    {
        // Reversing for 100 frames leaves the car inside the spot, so the label appears but the
        // body is not yet kinematic.
        Do("tap interact", "axis Vertical -1", "run 100");
        Assert.Contains("Label: Parking...", Do("show"));
        Assert.False(Body.isKinematic);
        // Easing forward and then holding still for 100 frames completes parking: the body turns
        // kinematic and the car snaps onto the spot's position.
        Do("axis Vertical 1", "run 60", "axis Vertical 0", "run 100");
        Assert.True(Body.isKinematic);
        Assert.Equal(GameObject.Find("ParkingSpot").transform.position, Car.transform.position);
        Assert.DoesNotContain("Parking...", Do("show"));
    }

    [Fact]
    public void LeavingTheSpotStopsParking()
    {
        // Reversing for 300 frames carries the car past the spot, and standing still afterwards
        // never parks it.
        Do("tap interact", "axis Vertical -1", "run 300");
        Assert.False(Body.isKinematic);
        Do("axis Vertical 0", "run 200");
        Assert.False(Body.isKinematic);
    }

    [Fact]
    public void PassingTheCheckpointsCompletesTheLevelAndUnlocksTheNext()
    {
        Assert.Contains("Quests: Pass 2 checkpoints", Do("show"));
        Assert.Equal(0, Find<AdHandler>().shown);
        // Driving forward for 300 frames passes both checkpoints; completion shows one ad and
        // stores lvl2 as 1.
        Do("tap interact", "axis Vertical 1", "run 300");
        Assert.Contains("  Complete", Do("show"));
        Assert.Equal(1, Find<AdHandler>().shown);
        Assert.Equal(1, PlayerPrefs.GetInt("lvl2"));

        Do("tap nextlevel", "run 1");
        Assert.Equal(2, LevelManager.instance.level);
        Assert.Contains("Quests: Pass 3 checkpoints", Do("show"));
        Assert.DoesNotContain("Complete", Do("show"));
        // Restarting keeps level 2 rather than falling back to level 1.
        Do("tap restartlevel", "run 1");
        Assert.Equal(2, LevelManager.instance.level);
        Assert.NotNull(GameObject.Find("Level2"));
    }

    [Fact]
    public void TimerShowsUntilTheLevelFailsAndAFailedLevelNeverCompletes()
    {
        LevelManager.instance.EnableTimer(30);
        Assert.Contains("Timer: 030", Do("show"));
        // The timer reads 12.4 when the level fails, and the screen keeps showing 012 even after
        // SetTimer(5), so failing freezes the displayed time.
        LevelManager.instance.SetTimer(12.4f);
        LevelManager.LevelFailed();
        LevelManager.instance.SetTimer(5);
        // After the failure, passing the checkpoints neither completes the level nor unlocks lvl2.
        Do("tap interact", "axis Vertical 1", "run 300");
        var screen = Do("show");
        Assert.Contains("Timer: 012", screen);
        Assert.Contains("  Failed", screen);
        Assert.DoesNotContain("Complete", screen);
        Assert.Equal(1, Find<AdHandler>().shown);
        Assert.Equal(0, PlayerPrefs.GetInt("lvl2"));

        Do("tap restartlevel", "run 1");
        // With no ad handler set, LevelFailed still shows the failed state.
        AdHandler.ins = null;
        LevelManager.LevelFailed();
        Assert.Contains("  Failed", Do("show"));
    }

    [Fact]
    public void LevelMinusOnePlaysNoLevel()
    {
        GameManager.level = -1;
        Program.Start();
        Assert.Null(Find<LevelManager>());
        Assert.Null(Find<WaypointTask>());
    }

    [Fact]
    public void ClearPrefsForgetsUnlockedLevels()
    {
        // lvl1 starts unlocked, and ClearPrefs resets it to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("lvl1"));
        LevelManager.instance.ClearPrefs();
        Assert.Equal(0, PlayerPrefs.GetInt("lvl1"));
    }
}
