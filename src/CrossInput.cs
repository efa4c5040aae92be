using System.Collections.Generic;

/// <summary>
/// Axes of the on-screen stick and the tilt input, by name; an axis never set reads 0.
/// </summary>
public static class CrossInput
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static void SetAxis(string name, float value)
    {
        axes[name] = value;
    }
    public static float GetAxis(string name)
    {
        float value;
        return axes.TryGetValue(name, out value) ? value : 0;
    }
    public static float horizontal
    {
        get { return GetAxis("Horizontal"); }
    }
    public static float vertical
    {
        get { return GetAxis("Vertical"); }
    }
}
