using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    [Fact]
    public void StickWalksTheMan()
    {
        Do("axis Vertical 1", "run 50");
        Assert.InRange(GameManager.GetPlayer().transform.position.z, 0.8f, 1.2f);
        Do("axis Vertical 0", "axis Horizontal 1", "run 25");
        Assert.InRange(GameManager.GetPlayer().transform.eulerAngles.y, 60, 120);
    }
}
