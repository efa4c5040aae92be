using UnityEngine;
using UnityEngine.UI;

public class QuestUI : MonoBehaviour
{
    public Text text;

    // One line a quest: its format filled with its count.
    public void setitems(LevelManager.TQuest[] quests)
    {
        text.text = string.Join("\n", System.Array.ConvertAll(quests, q => string.Format(q.format, q.count)));
    }
}
