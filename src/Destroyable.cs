/*
 * Destroyit removes this object and all its children from the scene.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour
{
    public void Destroyit()
    {
        Destroy(gameObject); //breaks
    }
}
