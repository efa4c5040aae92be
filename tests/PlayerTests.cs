/*
 * Checks on-foot and in-car control by driving input through Do and reading positions, active
 * objects and CrossInput values. The stick moves only the current player, interact swaps between
 * the man and the car, and the camera follows whichever one is active. Camera switching cycles
 * through four views, and tilt input feeds CrossInput only after the accelerometer pref is on.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    [Fact]
    public void StickWalksAndTurnsTheManButNotTheCar()
    {
        Do("axis Vertical 1", "run 50");
        // Fifty frames of full stick move the man about one unit, while the car stays at z 0.
        Assert.InRange(GameManager.GetPlayer().transform.position.z, 0.8f, 1.2f);
        Assert.Equal(0, Car.transform.position.z, 2);
        Do("axis Vertical 0", "axis Horizontal 1", "run 25");
        Assert.InRange(GameManager.GetPlayer().transform.eulerAngles.y, 60, 120);
    }

    [Fact]
    public void InteractGetsInDrivesAndGetsOut()
    {
        var man = GameManager.GetPlayer();
        Do("tap interact", "axis Vertical 1", "run 200");
        Assert.Equal(Car, GameManager.GetPlayer());
        Assert.False(man.activeSelf);
        Assert.Null(GameObject.Find("CharPanel"));
        // The pattern requires a three-digit zero-padded speed from 010 to 099.
        Assert.Matches("speed: 0[1-9]\\d kmh", Do("show"));
        Assert.Equal(Car.transform.position.z, Find<GCam>().transform.position.z, 1);

        Do("axis Vertical 0", "tap interact", "run 1");
        Assert.Equal(man, GameManager.GetPlayer());
        Assert.True(man.activeSelf && GameObject.Find("CharPanel"));
        // Getting out places the man 2 to 3.5 units from the car and turns off the car's ui flag.
        Assert.InRange(Vector3.Distance(man.transform.position, Car.transform.position), 2, 3.5f);
        Assert.False(Car.GetComponent<PInput>().ui);
        Assert.Equal(man.transform.position.z, Find<GCam>().transform.position.z, 1);
    }

    [Fact]
    public void CameraSwitchCyclesFollowVelocityAndFixedPoints()
    {
        Do("tap interact", "run 1");
        var cam = Camera.main.transform;
        var follow = cam.localPosition;
        // The taps cycle from follow, to 10 units above the car, to HoodView, to TopView; the
        // fourth tap returns to the original local follow offset.
        Do("tap cameraswitch", "run 1");
        Assert.Equal(10, cam.position.y - Car.transform.position.y, 1);
        Do("tap cameraswitch", "run 1");
        Assert.Equal(Car.transform.Find("HoodView").position, cam.position);
        Do("tap cameraswitch", "run 1");
        Assert.Equal(Car.transform.Find("TopView").position, cam.position);
        Do("tap cameraswitch", "run 1");
        Assert.Equal(follow, cam.localPosition);
    }

    [Fact]
    public void CameraRigStaysAboveTheWater()
    {
        GameManager.GetPlayer().transform.position = new Vector3(0, -50, 0);
        Do("run 1");
        // Sinking the player to y -50 leaves the rig held at y -5.
        Assert.Equal(-5, Find<GCam>().transform.position.y);
    }

    [Fact]
    public void TiltSteersOnlyWhenEnabledAndCalibrates()
    {
        // This tilt is ignored until the accelero pref is set and setaccelo is tapped.
        Do("tilt 0.3 0.1 -0.95", "run 1");
        Assert.Equal(0, CrossInput.horizontal);
        Do("pref accelero 1", "tap setaccelo", "run 1");
        // Tilt x 0.3 gives horizontal 0.6 and y 0.1 gives vertical 0.2; calibrating makes the
        // current tilt read as zero.
        Assert.Equal(0.6f, CrossInput.horizontal, 1);
        Assert.Equal(0.2f, CrossInput.vertical, 1);
        Do("tap calibrateac", "run 1");
        Assert.Equal(0, CrossInput.horizontal, 2);
        Do("tilt 0.8 0 -0.6", "run 1");
        Assert.Equal(1, CrossInput.horizontal);
    }
}
