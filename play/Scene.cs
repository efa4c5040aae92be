/*
 * Builds the whole scene in code while the engine is loading, so no Awake runs until Build
 * returns, and components are wired to each other directly here. Root objects sit at world
 * positions, and children are placed relative to their parent. The man starts as the player, and
 * the HUD, the level manager and two checkpoint levels are set up with their panels and levels
 * switched off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity builds it from the scene file. The car faces +z; ahead
/// of it lie level 1's checkpoints, a zombie, a crate and, far off, a bot; the man stands beside
/// it and the parking spot lies behind it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The parent is set first, while the new object is still at the origin, so the coordinates end
    /// up local to that parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static BoxCollider Box(GameObject g, float x, float y, float z)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    public static void Build()
    {
        // A box 1 high centred at y -0.5 puts the ground's top at y 0, spanning x -200 to 200 and
        // z -1000 to 1000.
        var ground = Make("Ground", null, 0, -0.5f, 0);
        Box(ground, 400, 1, 2000);
        Make("Water", null, 0, 0, 0).AddComponent<WaterLevel>().level = -5;

        // 2.5 to the left of the car, the same side offset Interactable.Binteract uses when it
        // puts him back while the car faces +z.
        var man = Make("Man", null, -2.5f, 0, 0);
        man.layer = LayerMask.NameToLayer("Player");
        man.AddComponent<Rigidbody>().mass = 70;
        Box(man, 0.6f, 1.8f, 0.6f).center = new Vector3(0, 0.9f, 0);
        man.AddComponent<Animator>();
        man.AddComponent<SimpleMan>();
        man.AddComponent<CameraSettings>().follow = new Vector3(0, 2, -4);

        // At y 0.5 the car's 1-high box rests its bottom on the ground.
        var car = Make("Car", null, 0, 0.5f, 0);
        car.tag = "Vehicle";
        car.AddComponent<Rigidbody>().mass = 600;
        Box(car, 2, 1, 4);
        var wheels = Make("Colliders", car.transform, 0, 0, 0);
        foreach (var w in new[] { "FL", "FR", "RL", "RR" })
        {
            // The second letter picks the side and the first the axle, so RL gives x -0.9, z -1.3;
            // each wheel gets a collider under Colliders and a same-named object on the car at the
            // same spot.
            float x = w[1] == 'L' ? -0.9f : 0.9f, z = w[0] == 'F' ? 1.3f : -1.3f;
            Make(w, wheels.transform, x, -0.15f, z).AddComponent<WheelCollider>();
            Make(w, car.transform, x, -0.15f, z);
        }
        var land = car.AddComponent<SimpleLand>();
        land.AutoSelect();
        land.wheels[0].Steer = land.wheels[1].Steer = true;
        land.esp = land.stabilize = true;
        land.com = Make("com", car.transform, 0, -0.3f, 0).transform;
        land.engine = car.AddComponent<AudioSource>();
        land.skid = car.AddComponent<AudioSource>();
        car.AddComponent<Nitro>();
        car.AddComponent<Flylay>();
        Make("Missile1", car.transform, -1, -0.3f, 0).AddComponent<Weapon>();
        Make("Missile2", car.transform, 1, -0.3f, 0).AddComponent<Weapon>();
        car.AddComponent<FuzeController>().lockedTexture = new Texture2D(64, 64) { name = "lock" };
        car.AddComponent<CheckFire>();
        car.AddComponent<PInput>();
        car.AddComponent<Interactable>();
        var views = car.AddComponent<CameraSettings>();
        views.follow = new Vector3(0, 3, -7);
        // Eight up and four behind, pitched 60 degrees down toward the car.
        var top = Make("TopView", car.transform, 0, 8, -4);
        top.transform.localEulerAngles = new Vector3(60, 0, 0);
        views.FixedPoints = new[] { Make("HoodView", car.transform, 0, 1, 1.5f).transform, top.transform };

        var rig = Make("CameraRig", null, 0, 0, 0);
        rig.AddComponent<GCam>();
        // Camera sits under Holder and Lead under the rig, all at zero offset, tilted 10 degrees
        // down; the MainCamera tag is what Camera.main finds for Show.
        var cam = Make("Camera", Make("Lead", Make("Holder", rig.transform, 0, 0, 0).transform, 0, 0, 0).transform, 0, 0, 0);
        cam.transform.localEulerAngles = new Vector3(10, 0, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();

        var bot = Make("Bot", null, 0, 0.5f, 400);
        bot.layer = LayerMask.NameToLayer("Bot");
        Box(bot, 2, 2, 2);
        bot.AddComponent<Hitable>();
        var zombie = Make("Zombie", null, 0, 0, 30);
        zombie.layer = 11;
        Box(zombie, 0.6f, 1.8f, 0.6f).center = new Vector3(0, 0.9f, 0);
        zombie.AddComponent<Hitable>();
        var crate = Make("Crate", null, 0, 0.75f, 60);
        Box(crate, 1.5f, 1.5f, 1.5f);
        crate.AddComponent<Destroyable>();
        // The trigger spans z -11.5 to -6.5 and the car's box spans z -2 to 2, so the car starts
        // outside the spot.
        var spot = Make("ParkingSpot", null, 0, 0.5f, -9);
        Box(spot, 3, 2, 5).isTrigger = true;
        spot.AddComponent<ParkingSpot>();

        Make("Accelero", null, 0, 0, 0).AddComponent<AcceleroInput>();
        Make("Ads", null, 0, 0, 0).AddComponent<AdHandler>();
        Make("TireMarks", null, 0, 0, 0).AddComponent<TireMarksRenderer>();
        // The player is set on the field before Awake; GetPlayer reads it through the instance
        // that Awake stores.
        Make("GameManager", null, 0, 0, 0).AddComponent<GameManager>().player = man;

        var hud = Make("HUD", null, 0, 0, 0);
        hud.AddComponent<GameGUI>();
        // GameGUI fills a Text named speed whenever a value is registered under that name.
        Make("speed", hud.transform, 0, 0, 0).AddComponent<Text>();
        var navigation = Make("Navigation", hud.transform, 0, 0, 0);
        navigation.AddComponent<NavigationManager>();
        Make("CharPanel", navigation.transform, 0, 0, 0);
        var progress = Make("ProgressSlider", hud.transform, 0, 0, 0).AddComponent<ProgressSlider>();
        progress.slider = Make("Bar", progress.transform, 0, 0, 0).AddComponent<Slider>();
        progress.text = Make("Label", progress.transform, 0, 0, 0).AddComponent<Text>();
        progress.progressname = "";
        var quests = Make("Quests", hud.transform, 0, 0, 0).AddComponent<QuestUI>();
        quests.text = quests.gameObject.AddComponent<Text>();

        var levels = Make("Levels", null, 0, 0, 0).AddComponent<LevelManager>();
        levels.ui = quests;
        levels.Timer = Make("Timer", hud.transform, 0, 0, 0).AddComponent<Text>();
        levels.Complete = Make("Complete", hud.transform, 0, 0, 0);
        levels.Failed = Make("Failed", hud.transform, 0, 0, 0);
        // They start hidden; being inactive at load, they are skipped by Load's wake pass and
        // woken by a later SetActive(true).
        foreach (var panel in new[] { levels.Timer.gameObject, levels.Complete, levels.Failed }) panel.SetActive(false);
        levels.LevelQuests = new LevelManager.LQuest[2];
        // Checkpoint z positions ahead of the car; each level's quest count is its number of
        // points, so level 1 reads Pass 2 checkpoints.
        float[][] points = { new[] { 20f, 45f }, new[] { 80f, 110f, 140f } };
        for (int i = 0; i < 2; i++)
        {
            var level = Make("Level" + (i + 1), levels.transform, 0, 0, 0);
            var task = Make("Checkpoint", level.transform, 0, 0, 0).AddComponent<WaypointTask>();
            Box(task.gameObject, 8, 4, 2).isTrigger = true;
            task.waypoint = Make("Points", level.transform, 0, 0, 0).AddComponent<Waypoints>();
            foreach (var z in points[i]) Make("Point", task.waypoint.transform, 0, 0.5f, z);
            task.arrow = Make("Arrow", level.transform, 0, 0, 0).transform;
            task.arrow.gameObject.SetActive(false);
            // Each level stays off, so nothing in it wakes until it is activated.
            level.SetActive(false);
            levels.LevelQuests[i].tasks = new[] { new LevelManager.TQuest { key = "checkpoints", format = "Pass {0} checkpoints", count = points[i].Length } };
        }
    }
}
