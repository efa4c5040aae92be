/*
 * Drives the car through typed input lines and checks the results: the speed readout and engine
 * pitch, brake and motor torques on throttle release and reverse, speed-limited steering and
 * countersteer, tire marks, the pitch axis holding the car down, crate crashes, the in-air
 * stabilizer, nitro turning and the editor wheel tools. Speed and wheels are read through Game's
 * helpers.
 */
using UnityEngine;
using Xunit;

public class CarTests : Game
{
    public CarTests()
    {
        // xUnit builds a new instance for each test, so this line runs right after Game's
        // constructor restarts the program, before every test.
        Do("tap interact");
    }

    [Fact]
    public void DrivingShowsSpeedAndPitchAndAutoBrakes()
    {
        Do("axis Vertical 1", "run 150");
        // The readout is forward speed in km/h, truncated and padded to three digits: 12.5 m/s
        // gives 45 and the text "speed: 045 kmh".
        Assert.Contains("speed: " + ((int)(Speed * 3.6f)).ToString("000") + " kmh", Do("show"));
        Assert.InRange(Car.GetComponent<SimpleLand>().engine.pitch, 1.01f, 1.5f);
        var fast = Speed;
        Do("axis Vertical 0", "run 50");
        Assert.Equal(100, Wheels[2].collider.brakeTorque);
        Assert.InRange(Speed, 0, fast - 0.5f);
    }

    [Fact]
    public void ReverseBrakesFirstThenBacksUp()
    {
        Do("axis Vertical 1", "run 150", "axis Vertical -1", "run 1");
        // One step after reversing while still rolling forward, the wheel must brake hard with no
        // motor torque; only after 150 more steps must the car move backwards.
        Assert.Equal(30000, Wheels[3].collider.brakeTorque);
        Assert.Equal(0, Wheels[3].collider.motorTorque);
        Do("run 150");
        Assert.True(Speed < -1);
        Assert.StartsWith("-", Car.GetComponent<SimpleLand>().GetSpeed().ToString());
        Do("axis Vertical 0", "run 1");
        Assert.Equal(100, Wheels[3].collider.brakeTorque);
    }

    [Fact]
    public void SteeringIsLimitedBySpeedAndCountersSlides()
    {
        Do("axis Vertical 1", "run 250", "axis Horizontal 1", "run 1");
        // Expected limit in degrees from the speed in km/h: at 20 m/s, 72 km/h gives asin(3 /
        // 28.8), about 5.98°, compared to zero decimal places.
        var limit = Mathf.Asin(3f / (Speed * 3.6f * 0.4f)) * Mathf.Rad2Deg;
        Assert.Equal(limit, Wheels[0].collider.steerAngle, 0);
        Assert.Equal(0, Wheels[2].collider.steerAngle);

        Do("axis Horizontal 0", "run 1");
        Assert.Equal(Vector3.Dot(Body.velocity, Car.transform.right) * 0.7f, Wheels[1].collider.steerAngle, 3);
    }

    [Fact]
    public void SlidingLeavesTireMarks()
    {
        Do("axis Vertical 1", "run 200");
        Assert.Empty(Find<TireMarksRenderer>().marks);
        Do("axis Horizontal 1", "run 50");
        Assert.NotEmpty(Find<TireMarksRenderer>().marks);
    }

    [Fact]
    public void FastCarFliesUnlessPitchHoldsItDown()
    {
        Do("axis Pitch 1", "axis Vertical 1", "run 700");
        Assert.Equal(0.5f, Car.transform.position.y, 1);
        Do("axis Pitch 0", "run 100");
        Assert.True(Car.transform.position.y > 2);
    }

    [Fact]
    public void CrashShakesTheCameraAndBreaksTheCrateOnlyWhenFast()
    {
        Car.transform.position = new Vector3(0, 0.5f, 55);
        Do("axis Vertical 1", "run 100");
        Assert.NotNull(GameObject.Find("Crate"));

        Car.transform.position = new Vector3(0, 0.5f, 40);
        Body.velocity = Car.transform.forward * 12;
        // Steps one at a time, at most 200, and stops as soon as the crate is gone, so the speed
        // checked below is read right after the impact.
        for (int i = 0; i < 200 && GameObject.Find("Crate"); i++) Do("run 1");
        Assert.Null(GameObject.Find("Crate"));
        Assert.True(Find<CameraShake>().amount > 0);
        Assert.InRange(Speed, 0, 8);
    }

    [Fact]
    public void StabilizerRightsARolledCarInTheAir()
    {
        Car.transform.position = new Vector3(0, 5, 0);
        Car.transform.eulerAngles = new Vector3(0, 0, 30);
        Do("run 5");
        Assert.True(Body.angularVelocity.z < -0.01f);

        // The stabilizer must still roll the car back with com cleared, and must stop only once
        // stabilize is off.
        Car.GetComponent<SimpleLand>().com = null;
        Body.angularVelocity = Vector3.zero;
        Do("run 5");
        Assert.True(Body.angularVelocity.z < -0.01f);

        Car.GetComponent<SimpleLand>().stabilize = false;
        Body.angularVelocity = Vector3.zero;
        Do("run 5");
        Assert.Equal(0, Body.angularVelocity.z, 3);
    }

    [Fact]
    public void NitroTurnsTheCarWithTheStick()
    {
        Car.transform.position = new Vector3(0, 10, 0);
        Do("axis Horizontal 1", "run 10");
        Assert.Equal(0, Body.angularVelocity.y, 3);
        Do("tap nitro", "run 10");
        Assert.True(Body.angularVelocity.y > 0.1f);
    }

    [Fact]
    public void EditorToolsFindAndPlaceTheWheels()
    {
        var land = Car.GetComponent<SimpleLand>();
        land.AutoSelect();
        Assert.Equal(new[] { "FL", "FR", "RL", "RR" }, System.Array.ConvertAll(land.wheels, w => w.transform.name));
        Assert.All(land.wheels, w => Assert.Equal(Car.transform, w.transform.parent));
        land.wheels[0].transform.localPosition = new Vector3(-1, 0, 2);
        land.AdjustWheels();
        Assert.Equal(land.wheels[0].transform.position, land.wheels[0].collider.transform.position);
    }
}
