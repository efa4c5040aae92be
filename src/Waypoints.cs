using UnityEngine;

/// <summary>
/// Its children are the checkpoints, in order.
/// </summary>
public class Waypoints : MonoBehaviour
{
    public Vector3 GetWay(int i)
    {
        return transform.GetChild(i).position;
    }
    // True once i is past the last checkpoint.
    public bool CheckIndex(int i)
    {
        return i >= transform.childCount;
    }
}
