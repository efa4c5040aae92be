using System;
using UnityEngine;

/// <summary>
/// Knows the level to play and who the player is; tells listeners when the player changes.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static int level = 1; // -1 means no level
    public static event Action<GameObject> PlayerChanged;
    static GameManager instance;
    public GameObject player;

    void Awake()
    {
        instance = this;
    }
    public static GameObject GetPlayer()
    {
        return instance.player;
    }
    public static void SetPlayer(GameObject g)
    {
        instance.player = g;
        if (PlayerChanged != null)
        {
            PlayerChanged(g);
        }
    }
}
