using UnityEngine;

/// <summary>
/// A missile under the car. Fired, it leaves the car and flies at the target; reaching it kills the
/// target and the missile is gone. It is gone too when the target dies first.
/// </summary>
public class Weapon : MonoBehaviour
{
    public GameObject target;
    public float speed = 200;
    bool fired;

    public void Fire()
    {
        if (fired || !target) return;
        fired = true;
        transform.parent = null;
    }
    void Update()
    {
        if (!fired) return;
        if (!target)
        {
            Destroy(gameObject);
            return;
        }
        transform.LookAt(target.transform);
        transform.position += transform.forward * speed * Time.deltaTime;
        if (Vector3.Distance(transform.position, target.transform.position) < speed * Time.deltaTime)
        {
            if (target.GetComponent<Hitable>())
            {
                target.GetComponent<Hitable>().OnDead();
            }
            Destroy(gameObject);
        }
    }
}
