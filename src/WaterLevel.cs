using UnityEngine;

public class WaterLevel : MonoBehaviour
{
    /// <summary>
    /// The scene sets -5, five below the ground's top.
    /// </summary>
    public float level; //height of the water surface
}
