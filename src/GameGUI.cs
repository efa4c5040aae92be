using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: values registered by name show in the Texts under it with that name, and buttons call
/// the actions registered by name. A later registration of a name replaces the earlier one.
/// </summary>
public class GameGUI : MonoBehaviour
{
    static Dictionary<string, Func<object>> values = new Dictionary<string, Func<object>>();
    static Dictionary<string, Action<object[]>> actions = new Dictionary<string, Action<object[]>>();

    public static void Register(string name, Func<object> value)
    {
        values[name] = value;
    }
    public static void RegisterP(string name, Action<object[]> action)
    {
        actions[name] = action;
    }
    // What a HUD button calls.
    public void Call(string name)
    {
        if (actions.ContainsKey(name))
        {
            actions[name](null);
        }
    }
    void Update()
    {
        foreach (Text t in GetComponentsInChildren<Text>())
        {
            if (values.ContainsKey(t.name))
            {
                t.text = values[t.name]().ToString();
            }
        }
    }
}
