using UnityEngine;

public class NavigationManager : MonoBehaviour
{
    static NavigationManager instance;

    void Awake()
    {
        instance = this;
    }
    // The UI panel of that name under the manager.
    public static Transform Get(string name)
    {
        return instance.transform.Find(name);
    }
}
