// Plays the Unity editor's part: lays out the scenes, runs the frame loop and reads typed commands.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The prefabs built in Setup; Setup runs before any scene loads, and LoadScene empties the object
/// list, so these stay only as templates held here and are never updated or found.
/// </summary>
public static class Program
{
    static GameObject explosion, powerUp;
    /// <summary>
    /// Game sets this before it builds any car, because Car hands it to each car and to each health
    /// bar.
    /// </summary>
    static Transform cam;

    static void Main()
    {
        Setup();
        SceneManager.LoadScene(0);
        Print();
        // The loop ends when QuitGame sets Application.quit or when input runs out.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
        {
            var words = line.Trim().Split(' ');
            // The first word is matched, case and all, against the public instance methods
            // MainMenu itself declares, so "PlayGame" presses that button on the first live
            // MainMenu.
            var button = typeof(MainMenu).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (button != null)
                button.Invoke(Object.FindObjectsOfType<MainMenu>(false)[0], null);
            else if (int.TryParse(words[0], out int frames))
                for (int i = 0; i < frames; i++) PlayMode.Frame(words[1..]);
            else
            {
                Console.WriteLine($"unknown command: {line}");
                // Skips Print, so a bad command shows no state.
                continue;
            }
            Print();
        }
    }

    // The prefabs are assets, kept out of the scenes.
    public static void Setup()
    {
        explosion = new GameObject("explosion");
        explosion.AddComponent<SpriteRenderer>();
        powerUp = Body("PowerUp", "PowerUp", 30);
        var p = powerUp.AddComponent<PowerUp>();
        (p.fast, p.turn, p.heart, p.shrink, p.grow, p.back) = (new(), new(), new(), new(), new(), new());
        p.animator = powerUp.AddComponent<Animator>();
        // The list position is the build index: 0 is the menu and 1 is the game.
        SceneManager.scenes = new() { Menu, Game };
    }

    /// <summary>
    /// Game calls this as well, so the game scene has its own MainMenu and the typed buttons work
    /// there too.
    /// </summary>
    static void Menu() => new GameObject("Canvas").AddComponent<MainMenu>();

    static void Game()
    {
        cam = new GameObject("Main Camera").transform;
        Car("car1", "a", "d", new Vector3(-400, 0, 0));
        Car("car2", "j", "l", new Vector3(400, 0, 0));
        // car3 gets no keys; it is the car the tests drive with mouse buttons once playerFour is
        // set.
        Car("car3", null, null, new Vector3(0, -300, 0)).playerFour = true;
        foreach (var at in new[] { new Vector3(0, 500, 0), new Vector3(-600, -600, 0), new Vector3(600, -600, 0) })
            Body("obstacle", "Spikes", 60).transform.position = at;
        var spawner = new GameObject("powerupSpawner").AddComponent<powerupSpawner>();
        spawner.PowerUp = powerUp;
        // At 0.02 seconds a frame, three seconds is 150 frames.
        spawner.SpawnRt = 3;
        Menu();
    }

    static GameObject Body(string name, string tag, float radius)
    {
        var body = new GameObject(name) { tag = tag };
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<CircleCollider2D>().radius = radius;
        return body;
    }

    static GameObject Child(string name, GameObject parent, Vector3 at)
    {
        var child = new GameObject(name);
        (child.transform.parent, child.transform.localPosition) = (parent.transform, at);
        return child;
    }

    static Car_Drive Car(string name, string left, string right, Vector3 spawn)
    {
        var car = Body(name, "Player", 40);
        // The tests expect 100 as the size a car returns to after it is reset.
        car.transform.localScale = new Vector3(100, 100, 1);
        var bar = Child("healthBar", car, new Vector3(0, 60, 0));
        var health = bar.AddComponent<healthBar>();
        health.slider = bar.AddComponent<Slider>();
        health.fill = bar.AddComponent<Image>();
        // The bar is red at time 0 and green at time 1, so full health shows green.
        health.gradient = new Gradient { colorKeys = new[] { new GradientColorKey { color = new Color(1, 0, 0) }, new GradientColorKey { color = new Color(0, 1, 0), time = 1 } } };
        bar.AddComponent<DontRotate>().cam = cam;
        // The spikes sit behind the car and share its root, so they never touch the car's own
        // collider.
        var spikes = Child("RearSpikes", car, new Vector3(-60, 0, 0));
        spikes.tag = "Spikes";
        spikes.AddComponent<CircleCollider2D>().radius = 20;
        var drive = car.AddComponent<Car_Drive>();
        (drive.turnSpeed, drive.accelerationRt, drive.Maxhealth, drive.Leftbtn, drive.Rightbtn) = (100, 10, 3, left, right);
        (drive.CamraCtr, drive.healthBar, drive.animator) = (cam, health, car.AddComponent<Animator>());
        (drive.explosion, drive.SpawnPoint, drive.RearSpikes) = (explosion, spawn, spikes);
        return drive;
    }

    // Where the x axis points, in degrees.
    public static float Heading(Transform t)
    {
        // Turns the unit x vector by the rotation and takes its angle in the xy plane, so the
        // result lies between -180 and 180; a 90 degree turn about z maps x to (0, 1) and gives
        // 90.
        var x = System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitX, t.rotation);
        return MathF.Atan2(x.Y, x.X) * 180 / MathF.PI;
    }

    static void Print()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}");
        // Inactive cars are included, so a car that has lost its last life still prints as
        // inactive.
        foreach (var c in Object.FindObjectsOfType<Car_Drive>(true))
        {
            var bar = c.healthBar;
            Console.WriteLine($"{c.gameObject.name} at {c.transform.position} heading {Heading(c.transform):0.#} velocity {c.velocity:0.##} turnSpeed {c.turnSpeed:0.##}"
                + $" health {c.currentHealth} bar {bar.slider.value}/{bar.slider.maxValue} {bar.fill.color} heading {Heading(bar.transform):0.#}"
                + $" scale {c.transform.localScale.x} spikes {(c.RearSpikes.activeSelf ? "on" : "off")} {(c.gameObject.activeSelf ? "active" : "inactive")}");
        }
        // Only live pickups are listed.
        foreach (var p in Object.FindObjectsOfType<PowerUp>(false))
            Console.WriteLine($"pickup Mode {p.Mode} at {p.transform.position}");
    }
}
