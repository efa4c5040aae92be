// Stand-in for the ad network: no ad is fetched or shown; each request is counted and logged.
using UnityEngine;

public class AdHandler : MonoBehaviour
{
    public static AdHandler ins;
    public int shown;

    void Awake()
    {
        ins = this;
    }

    public void adad()
    {
        shown++;
        Debug.Log("ad shown");
    }
}
