using UnityEngine;

/// <summary>
/// How the chase camera views this object: the follow offset and the fixed viewpoints.
/// </summary>
public class CameraSettings : MonoBehaviour
{
    public Vector3 follow = new Vector3(0, 2, -5);
    public Transform[] FixedPoints = new Transform[0];
}
