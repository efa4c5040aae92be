/*
 * Runs one level of a scene that holds every level as a child object. Awake activates the child
 * for the current level and collects its LevelTask components. TaskFinished removes each task as
 * it reports in, and when none are left it shows the Complete panel and unlocks the next level in
 * PlayerPrefs. LevelFailed shows the Failed panel instead. The shared done flag lets only the
 * first of these outcomes take effect. Next and restart both reload the active scene after setting
 * GameManager.level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
    [System.Serializable]
    public struct TQuest
    {
        public string key;
        public string format;
        public int count;
    }
    /// <summary>
    /// Static handle used by LevelFailed and TaskFinished; Awake sets it, unless the level is -1
    /// and the object destroys itself.
    /// </summary>
    public static LevelManager instance;
    public Text Timer;
    public Slider stimer;
    public QuestUI ui;
    public GameObject Complete;
    public GameObject Failed;
    /// <summary>
    /// One-based: level 1 maps to child 0 and to LevelQuests[0].
    /// </summary>
    public int level = 1;
    [System.Serializable]
    public struct LQuest
    {
        public TQuest[] tasks;
    }
    public LQuest[] LevelQuests;

    /// <summary>
    /// Tasks still unfinished; completion fires only when this list becomes empty.
    /// </summary>
    List<LevelTask> tasks = new List<LevelTask>();

    // Use this for initialization
    void Awake () {
        // Keeps the first level unlocked; this is written on every Awake.
        PlayerPrefs.SetInt("lvl1",1);
        // With debug set, the inspector value of level is used instead of GameManager.level.
        if (!debug)
        {
            level = GameManager.level;
        }
        if (level == -1)
        {
            Destroy(gameObject);
            return;
        }
        Debug.Log("level " + level);
        instance = this;
        Transform current = transform.GetChild(level-1);
        current.gameObject.SetActive(true);
        tasks.AddRange(current.GetComponentsInChildren<LevelTask>());
        GameGUI.RegisterP("nextlevel", NextLevel);
        GameGUI.RegisterP("restartlevel", Restart);
    }

    void Start()
    {
        if (ui)
        {
            ui.setitems(LevelQuests[level-1].tasks);
        }
    }

    public void EnableTimer(float seconds)
    {
        if (Timer)
        {
            Timer.gameObject.SetActive(true);
            // Custom format "000" pads to three digits, for example 7.4 shows as "007".
            Timer.text = seconds.ToString("000");
        }
        if (stimer)
        {
            stimer.gameObject.SetActive(true);
            stimer.maxValue = seconds;
        }
    }
    public void SetTimer(float seconds)
    {
        // Once the level has been won or lost, the display stays frozen.
        if (done) return;
        if (Timer)
        {
            Timer.text = seconds.ToString("000");
        }
        if (stimer)
        {
            stimer.value = seconds;
        }
    }
    void Update() {

    }
    bool done;
    public static void LevelFailed()
    {
        if (!instance.done)
        {
            if (AdHandler.ins)
            {
                AdHandler.ins.adad();
            }
            instance.Failed.SetActive(true);
            instance.done = true;
        }
    }

    public static void TaskFinished(LevelTask task)
    {
        if (instance)
        {
            instance.tasks.Remove(task);
            // The timeScale check stops a win from being recorded while the game is paused or
            // stopped.
            if (instance.tasks.Count == 0 && !instance.done && Time.timeScale != 0)
            {
                if (instance.Complete)
                {
                    instance.Complete.SetActive(true);
                }
                if (AdHandler.ins)
                {
                    AdHandler.ins.adad();
                }
                instance.done = true;
                // Unlocks level+1 under a key prefixed by LevelSelector.lvltag; for level 3 the
                // key ends in "lvl4".
                PlayerPrefs.SetInt(LevelSelector.lvltag + "lvl" + (instance.level+1),1);
                PlayerPrefs.Save();
            }
        }
    }
    public bool debug;
    public void NextLevel(object[] o)
    {
        LoadNextLevel();
    }
    public void Restart(object[] o)
    {
        RestartLevel();
    }
    public void LoadNextLevel()
    {
        GameManager.level = level+1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void RestartLevel()
    {
        GameManager.level = level;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    [ContextMenu("Clear Preferences")]
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
