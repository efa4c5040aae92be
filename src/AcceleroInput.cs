/*
 * Turns device tilt into the "Horizontal" and "Vertical" input axes. Start takes the current
 * acceleration as the rest pose and reads the enable setting, and Update then expresses each
 * reading relative to that pose. GUI callbacks registered in Awake can recalibrate or re-read the
 * setting later.
 */
using UnityEngine;
public class AcceleroInput : MonoBehaviour
{
    public float xcal;
    public float ycal;
    public float x;
    Matrix4x4 calibrationMatrix;
    Vector3 val;
    Vector3 wantedDeadzone = Vector3.zero;
    void Awake()
    {
        GameGUI.RegisterP("calibrateac", calibrateAccelerometer);
        GameGUI.RegisterP("setaccelo", setaccelo);
    }
    public void calibarate(object[] o)
    {
        xcal = Input.acceleration.x;
        ycal = Input.acceleration.y;
    }
    void calibrateAccelerometer(object[] o)
    {
        wantedDeadzone = Input.acceleration;
        // The rotation carries straight-down (0,0,-1) onto the held gravity vector, so its inverse
        // maps the calibrated pose back to (0,0,-1) with zero x and y.
        var rotateQuaternion = Quaternion.FromToRotation(new Vector3(0, 0, -1), wantedDeadzone);
        // create identity matrix ... rotate our matrix to match up with down vec
        var matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, Vector3.one);
        // get the inverse of the matrix
        calibrationMatrix = matrix.inverse;
        Debug.Log("calibarating");
    }
    void setaccelo(object[] o)
    {
        // Any stored value other than 1, including a missing key (which reads as 0), disables this
        // component, so Update stops running.
        enabled = PlayerPrefs.GetInt("accelero") == 1;
    }
    // Fetch the accelerometer relative to calibration
    Vector3 getAccelerometer(Vector3 accelerator)
    {
        return calibrationMatrix.MultiplyVector(accelerator);
    }
    void Start()
    {
        calibrateAccelerometer(null);
        setaccelo(null);
    }
    void Update()
    {
        val = getAccelerometer(Input.acceleration);
        // Doubling makes a half tilt reach full deflection; for example, val.x of 0.7 becomes 1.4,
        // which is clamped to 1.
        CrossInput.SetAxis("Horizontal", Mathf.Clamp(val.x * 2, -1f, 1f));
        CrossInput.SetAxis("Vertical", Mathf.Clamp(val.y * 2, -1f, 1f));
    }
}
