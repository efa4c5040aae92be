using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A task of a level; the level is complete when all its tasks have finished.
/// </summary>
public abstract class LevelTask : MonoBehaviour
{
    public virtual void Start()
    {
    }
    public abstract IEnumerable<LevelManager.TQuest> GetTasks();
    protected void TaskFinished()
    {
        LevelManager.TaskFinished(this);
    }
}
