// A plain stand-in for the Unity engine: only the members that src/ and the example call, run by
// a console frame loop (PlayMode) in place of play mode. Rotations are System.Numerics quaternions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine;

public enum Space { World, Self }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    internal Vector3 TurnedBy(Quaternion q)
    {
        var v = System.Numerics.Vector3.Transform(new(x, y, z), q);
        return new Vector3(v.X, v.Y, v.Z);
    }
    /// <summary>
    /// Shows only x and y, unlike Unity, which also shows z.
    /// </summary>
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public static class Mathf { public static float Max(float a, float b) => Math.Max(a, b); }

public class Object
{
    // The copy's references to the original's own parts point at the copy's.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Copies only this object's components and leaves out its child objects, unlike Unity,
        // which clones the whole hierarchy.
        var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        var map = new Dictionary<object, object> { [original] = copy };
        copy.comps = original.comps.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
        foreach (var c in copy.comps)
            for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is object value && map.TryGetValue(value, out var mine)) f.SetValue(c, mine);
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(GameObject obj, float t) => PlayMode.destroys.Add((obj, PlayMode.time + t));

    public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Component =>
        PlayMode.objects.Where(o => includeInactive || o.Live).SelectMany(o => o.comps.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    internal List<Component> comps = new();
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        PlayMode.objects.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;
    internal bool Live => activeSelf && (transform.parent == null || transform.parent.gameObject.Live);
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        comps.Add(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => PlayMode.Resume(this, routine);
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation = Quaternion.Identity;
    const float Degree = MathF.PI / 180;

    public Vector3 position
    {
        // Ignores the parents' scale, unlike Unity, which multiplies a child's offset by its
        // parents' scale.
        get => parent == null ? localPosition : parent.position + localPosition.TurnedBy(parent.rotation);
        set => localPosition = parent == null ? value : (value - parent.position).TurnedBy(Quaternion.Conjugate(parent.rotation));
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Conjugate(parent.rotation) * value;
    }

    public Vector3 forward => new Vector3(0, 0, 1).TurnedBy(rotation);

    // Euler angles in degrees, in Unity's order: about z, then x, then y.
    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.CreateFromYawPitchRoll(eulers.y * Degree, eulers.x * Degree, eulers.z * Degree);
    public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? translation.TurnedBy(rotation) : translation;

    public void LookAt(Vector3 target)
    {
        var f = target - position;
        rotation = Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.x, f.z), -MathF.Atan2(f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)), 0);
    }
}

public class Sprite : Object { }

public class SpriteRenderer : Behaviour { public Sprite sprite; }

public class Animator : Behaviour
{
    ImmutableDictionary<string, int> parameters = ImmutableDictionary<string, int>.Empty; // a copy sets its own
    public void SetBool(string name, bool value) => SetInteger(name, value ? 1 : 0);
    public bool GetBool(string name) => GetInteger(name) != 0;
    public void SetInteger(string name, int value) => parameters = parameters.SetItem(name, value);
    public int GetInteger(string name) => parameters.GetValueOrDefault(name);
}

public class CircleCollider2D : Behaviour { public float radius; }

public class Collision2D { public GameObject gameObject; }

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    internal Color Toward(Color o, float f) => new Color(r + (o.r - r) * f, g + (o.g - g) * f, b + (o.b - b) * f, a + (o.a - a) * f);
    public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
}

public struct GradientColorKey
{
    public Color color;
    public float time;
}

public class Gradient
{
    public GradientColorKey[] colorKeys;

    public Color Evaluate(float time)
    {
        GradientColorKey a = colorKeys.LastOrDefault(k => k.time <= time, colorKeys[0]), b = colorKeys.FirstOrDefault(k => k.time >= time, colorKeys[^1]);
        return a.time == b.time ? a.color : a.color.Toward(b.color, (time - a.time) / (b.time - a.time));
    }
}

/// <summary>
/// Always 0.02, unlike Unity, where it is the length of the last frame.
/// </summary>
public static class Time { public static float deltaTime => 0.02f; }

// The mouse buttons are held as "mouse0", "mouse1".
public static class Input
{
    internal static HashSet<string> held = new(), before = new();
    /// <summary>
    /// Any name is accepted and an unknown one reads as not held, unlike Unity, which throws
    /// ArgumentException for a key name it does not know.
    /// </summary>
    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
    public static bool GetMouseButton(int button) => GetKey("mouse" + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse" + button);
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
    public static bool quit; // stand-in only: ends the example's loop
    public static void Quit() => quit = true;
}

// Stand-in only: one call of Frame is one frame of play mode, with the keys held in it.
public static class PlayMode
{
    internal static List<GameObject> objects = new();
    internal static List<(GameObject obj, float due)> destroys = new();
    static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
    static HashSet<(GameObject, GameObject)> touching = new();
    internal static float time;

    internal static void Clear() => (objects, destroys, routines, touching) = (new(), new(), new(), new());

    public static void Frame(params string[] keys)
    {
        (Input.before, Input.held) = (Input.held, new(keys));
        time += Time.deltaTime;
        // Awake and OnEnable are never called, unlike Unity, which calls them before Start.
        foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        // Runs exactly once per frame, unlike Unity, which runs as many fixed steps as the frame's
        // time fits.
        Each("FixedUpdate");
        Contacts();
        Each("Update");
        foreach (var r in routines.Where(r => r.due < time).ToList())
        {
            routines.Remove(r);
            if (r.owner.gameObject.Live) Resume(r.owner, r.routine);
        }
        Each("LateUpdate");
        foreach (var d in destroys.Where(d => d.due <= time).ToList())
        {
            destroys.Remove(d);
            objects.Remove(d.obj);
        }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    static List<T> Live<T>() where T : Behaviour =>
        objects.Where(o => o.Live).SelectMany(o => o.comps.OfType<T>()).Where(b => b.enabled).ToList();

    static void Each(string message)
    {
        foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) Call(b, message);
    }

    // Unity's messages are private methods, found by name.
    static void Call(MonoBehaviour b, string message, params object[] args) =>
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(b, args);

    // Circles (radius in world units) that start to overlap; a car's own children don't touch it.
    static void Contacts()
    {
        var c = Live<CircleCollider2D>();
        var now = new HashSet<(GameObject, GameObject)>();
        for (int i = 0; i < c.Count; i++)
            for (int j = i + 1; j < c.Count; j++)
            {
                var d = c[i].transform.position - c[j].transform.position;
                float reach = c[i].radius + c[j].radius;
                // Radii are not scaled by the transform and no Rigidbody2D is needed, unlike
                // Unity, which scales a circle collider with its object.
                if (Root(c[i].transform) != Root(c[j].transform) && d.x * d.x + d.y * d.y < reach * reach) now.Add((c[i].gameObject, c[j].gameObject));
            }
        foreach (var (a, b) in now.Except(touching).ToList())
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var m in self.comps.OfType<MonoBehaviour>().ToList()) Call(m, "OnCollisionEnter2D", new Collision2D { gameObject = other });
        touching = now;
    }

    static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);
}
