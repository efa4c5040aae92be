// Stand-in for the tire-marks renderer: it draws nothing and only keeps where marks were laid.
using System.Collections.Generic;
using UnityEngine;

public class TireMarksRenderer : MonoBehaviour
{
    public readonly List<Vector3> marks = new List<Vector3>();

    // Lays a mark where the tyre skids and returns its index; -1 where there is no mark.
    public int AddMark(Vector3 position, Vector3 normal, float pressure, float skid, float width, int lastIndex)
    {
        if (skid <= 0 || pressure <= 0) return -1;
        marks.Add(position);
        return marks.Count - 1;
    }
}
