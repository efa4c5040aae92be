using UnityEngine;

public class LevelSelector : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by all instances and kept when the scene reloads.
    /// </summary>
    public static string lvltag = ""; //prefix of the stored level unlocks
}
