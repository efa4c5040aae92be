/*
 * Base class for the test classes: each constructor silences the log, resets the input axes,
 * stored settings, tilt and level held in shared static state, then starts the program, and Do
 * feeds typed lines to it and returns what it wrote. Parallel test runs are turned off because
 * that state is shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as play/ starts it, driven by the same typed lines a player gives.
public abstract class Game
{
    protected Game()
    {
        Console.SetError(TextWriter.Null);
        foreach (var axis in new[] { "Horizontal", "Vertical", "Pitch" }) CrossInput.SetAxis(axis, 0);
        PlayerPrefs.DeleteAll();
        Input.acceleration = new Vector3(0, 0, -1);
        GameManager.level = 1;
        Program.Start();
    }

    protected static string Do(params string[] lines)
    {
        var screen = new StringWriter();
        foreach (var line in lines) Program.Touch(line, screen);
        return screen.ToString();
    }

    protected static T Find<T>() where T : class => UnityEngine.Object.FindObjectOfType<T>();
    protected static GameObject Car => GameObject.Find("Car");
    protected static Rigidbody Body => Car.GetComponent<Rigidbody>();
    protected static float Speed => Vector3.Dot(Body.velocity, Car.transform.forward);
    protected static SimpleLand.Wheel[] Wheels => Car.GetComponent<SimpleLand>().wheels;
}
