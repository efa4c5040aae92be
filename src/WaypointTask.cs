using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guides the player through a Waypoints path by moving this trigger to each point in turn. It
/// finishes the task once CheckIndex accepts the advanced index.
/// </summary>
public class WaypointTask : LevelTask {
    public Waypoints waypoint;
    public Transform arrow;
    int curr;
    Transform targ;
    public override void Start()
    {
        base.Start();
        transform.position = waypoint.GetWay(curr);
        targ = GameManager.GetPlayer().transform;
        if (arrow)
        {
            arrow.gameObject.SetActive(true);
        }
    }
    private void Update()
    {
        if (arrow)
        {
            // The arrow hovers 5 units above the player and points at the current waypoint.
            arrow.position = targ.position + Vector3.up*5;
            arrow.LookAt(transform);
        }
    }

    public override IEnumerable<LevelManager.TQuest> GetTasks()
    {
        return null;
    }
    /// <summary>
    /// Any collider entering advances the index, not only the player.
    /// </summary>
    private void OnTriggerEnter()
    {
        curr++;
        if (waypoint.CheckIndex(curr) )
        {
            TaskFinished();
            return;
        }
        transform.position = waypoint.GetWay(curr);
    }
}
