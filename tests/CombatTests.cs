/*
 * Checks combat through typed lines: a locked bot is drawn, the first fire releases Missile1 from
 * the car while Missile2 stays attached, after the second fire the bot and both missiles are gone
 * and nothing is drawn, and the car kills a zombie only when it stands in the box ahead.
 */
using UnityEngine;
using Xunit;

public class CombatTests : Game
{
    [Fact]
    public void LockedBotIsMarkedAndMissilesFireInTurnAndKillIt()
    {
        Assert.Contains("drawn lock at", Do("show"));
        Do("tap firefuze");
        Assert.Null(GameObject.Find("Missile1").transform.parent);
        Assert.Equal(Car.transform, GameObject.Find("Missile2").transform.parent);
        Do("run 5", "tap firefuze", "run 150");
        Assert.Null(GameObject.Find("Bot"));
        Assert.Null(GameObject.Find("Missile1"));
        Assert.Null(GameObject.Find("Missile2"));
        Assert.DoesNotContain("drawn", Do("tap firefuze", "run 1", "show"));
    }

    [Fact]
    public void CarKillsZombiesOnlyInTheBoxAhead()
    {
        var zombie = GameObject.Find("Zombie");
        zombie.transform.position = new Vector3(4, 0, 5);
        Do("run 60");
        Assert.NotNull(GameObject.Find("Zombie"));
        zombie.transform.position = new Vector3(0, 0, 8);
        Do("run 30");
        Assert.Null(GameObject.Find("Zombie"));
    }
}
