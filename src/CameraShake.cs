using UnityEngine;

/// <summary>
/// On the main camera: shakes it by the given amount, fading out within that many seconds.
/// </summary>
public class CameraShake : MonoBehaviour
{
    static CameraShake instance;
    public float amount;
    Vector3 offset;

    void Awake()
    {
        instance = this;
    }
    public static void Shake(float amount)
    {
        if (instance)
        {
            instance.amount = Mathf.Max(instance.amount, amount);
        }
    }
    void LateUpdate()
    {
        transform.localPosition -= offset;
        offset = Random.insideUnitSphere * amount;
        transform.localPosition += offset;
        amount = Mathf.Max(0, amount - Time.deltaTime);
    }
}
