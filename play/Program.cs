/*
 * Drives the game from typed commands: it builds the scene, runs one frame, then handles each line
 * of standard input until input ends. Time passes only on run, so axis and tilt values act on
 * later frames, while tap calls its action at once.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scene and takes the player's touches as typed lines; `show` prints the screen.
/// </summary>
public static class Program
{
    const string Usage = "commands: axis NAME VALUE | tap NAME | tilt X Y Z | pref KEY N | run N | show";

    // Opens the scene and runs its first frame.
    public static void Start()
    {
        // Register builds and wakes the scene at once; the Step after it sends Start and plays one
        // frame.
        SceneManager.Register(Scene.Build);
        Engine.Step();
    }

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Touch(line, Console.Out);
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Touch(string line, TextWriter screen)
    {
        // Runs of spaces count as one, and a blank line yields no words, which the switch maps to
        // doing nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": break;
                case "axis": CrossInput.SetAxis(w[1], Number(w[2])); break;
                case "tap": UnityEngine.Object.FindObjectOfType<GameGUI>().Call(w[1]); break;
                case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
                case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
                // Each step is 0.02 s times timeScale, so run 50 is one second at normal speed;
                // zero or a negative count runs nothing.
                case "run": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Step(); break;
                case "show": Show(screen); break;
                default: screen.WriteLine(Usage); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            screen.WriteLine(Usage);
        }
    }

    // The HUD's active parts with their texts and values, the textures drawn this frame, the
    // player and the camera.
    static void Show(TextWriter screen)
    {
        var hud = UnityEngine.Object.FindObjectOfType<GameGUI>().transform;
        foreach (var t in hud.GetComponentsInChildren<Transform>())
        {
            var depth = 0;
            // Counts parents up to the HUD, which itself gets depth 0 and no indent; its children
            // get two spaces.
            for (var p = t; p != hud; p = p.parent) depth++;
            var text = t.GetComponent<Text>();
            var slider = t.GetComponent<Slider>();
            screen.WriteLine(new string(' ', depth * 2) + t.name + (text ? ": " + text.text.Replace("\n", " / ") : "") + (slider ? ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        }
        // Step clears this list before OnGUI, so it holds what the last frame drew.
        foreach (var (rect, texture) in GUI.drawn) screen.WriteLine("drawn " + texture.name + " at " + rect);
        var player = GameManager.GetPlayer();
        screen.WriteLine("player " + player.name + " at " + player.transform.position);
        screen.WriteLine("camera at " + Camera.main.transform.position);
        screen.WriteLine("tire marks " + UnityEngine.Object.FindObjectOfType<TireMarksRenderer>().marks.Count);
    }
}
