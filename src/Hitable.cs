/*
 * Weapon calls OnDead on reaching it, which removes the object.
 */
using UnityEngine;

public class Hitable : MonoBehaviour
{
    public void OnDead()
    {
        Destroy(gameObject); //dies
    }
}
