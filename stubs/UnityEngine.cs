// A plain stand-in for the Unity engine, which is not rebuilt: what src/ and Program.cs call, and its frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using static System.Reflection.BindingFlags;

namespace UnityEngine;

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 forward => new(0, 0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -1 * b;
    public static Vector3 operator *(float k, Vector3 v) => new(k * v.x, k * v.y, k * v.z);
    public static Vector3 operator *(Vector3 v, float k) => k * v;
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

    public static Vector3 Normalize(Vector3 v)
    {
        float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        return length > 1e-5f ? v * (1 / length) : default;
    }
}

public record struct Color(float r, float g, float b);

public static class Time
{
    public static float timeScale = 1;
    /// <summary>
    /// Unity measures deltaTime from the real frame time; here every frame lasts fixedDeltaTime,
    /// which is fixed at 0.02 s, scaled by timeScale.
    /// </summary>
    public static float deltaTime => fixedDeltaTime * timeScale;
    public const float fixedDeltaTime = 0.02f;
}

public static class Random
{
    static System.Random source = new();

    public static int Range(int min, int max) => source.Next(min, max);
    public static float value => source.NextSingle();
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public enum KeyCode { W, A, S, D, R, Escape }

public static class Input
{
    static HashSet<KeyCode> held = new(), last = new();

    // The keyboard's part: the keys held during the next frame.
    public static void Hold(IEnumerable<KeyCode> keys) => (last, held) = (held, keys.ToHashSet());

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);

    /// <summary>
    /// Unity's GetAxis is smoothed; this one gives only -1, 0 or 1 at once, and any axis not named
    /// Horizontal reads W and S.
    /// </summary>
    public static float GetAxis(string axis) =>
        axis == "Horizontal" ? Held(KeyCode.D) - Held(KeyCode.A) : Held(KeyCode.W) - Held(KeyCode.S);

    static float Held(KeyCode key) => held.Contains(key) ? 1 : 0;
}

public static class Application
{
    public static bool quitting;

    public static void Quit() => quitting = true;
}

public class GameObject
{
    public string name, tag;
    public Transform transform;
    List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf = true;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

    internal IEnumerable<T> GetComponents<T>() => components.OfType<T>().ToList();
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

// Children keep their offset from the parent, so they follow it.
public class Transform : Component
{
    internal Transform parent;
    List<Transform> children = new();
    Vector3 offset;
    float angle;
    public Vector3 localScale = new(1, 1, 1);

    public Vector3 position
    {
        get => parent == null ? offset : parent.position + offset;
        set => offset = parent == null ? value : value - parent.position;
    }

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent)
    {
        var at = position;
        this.parent = parent;
        parent.children.Add(this);
        position = at;
    }

    /// <summary>
    /// Only z adds to a stored angle that nothing reads; Unity rotates the object on all three
    /// axes.
    /// </summary>
    public void Rotate(float x, float y, float z) => angle += z;
}

public class RectTransform : Component
{
    public Vector2 sizeDelta;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class SpriteRenderer : Component
{
    public Color color = new(1, 1, 1);
    public bool enabled = true;
}

// An axis-aligned box of size times its object's localScale, centred on the object.
public class Collider2D : Component
{
    public bool enabled = true, isTrigger;
    public Vector2 size = new(1, 1);
}

public class Collision2D
{
    public GameObject gameObject;
}

// The engine's frame loop. Scripts get their messages by name, private ones too, as Unity sends them.
public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static int? nextScene;
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Load(int index)
    {
        objects.Clear();
        Program.Scene(index);
        Send(All<MonoBehaviour>(), "Awake");
    }

    // A physics step (FixedUpdate, bodies move, contacts), Update, then the scene LoadScene asked for.
    public static void Frame()
    {
        Send(All<MonoBehaviour>(), "FixedUpdate");
        // Bodies just move by their velocity; unlike Unity, solid colliders never push them apart.
        foreach (var body in All<Rigidbody2D>())
            body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
        var colliders = All<Collider2D>().Where(c => c.enabled).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var a in colliders)
            foreach (var b in colliders.Where(b => b != a && Overlap(a, b)))
            {
                var scripts = a.gameObject.GetComponents<MonoBehaviour>();
                now.Add((a, b));
                bool first = !touching.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    if (first)
                        Send(scripts, "OnTriggerEnter2D", b);
                    Send(scripts, "OnTriggerStay2D", b);
                }
                else if (first)
                    Send(scripts, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            }
        touching = now;
        Send(All<MonoBehaviour>(), "Update");
        if (nextScene is int index)
        {
            nextScene = null;
            Load(index);
        }
    }

    static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();

    static void Send(IEnumerable<MonoBehaviour> scripts, string message, params object[] args)
    {
        foreach (var script in scripts)
            script.GetType().GetMethod(message, Instance | Public | NonPublic)?.Invoke(script, args);
    }

    static bool Overlap(Collider2D a, Collider2D b)
    {
        // Only each collider's own localScale counts, not its parents'; Unity also scales a
        // child's collider by its parents' scale.
        Vector3 d = a.transform.position - b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
        return 2 * Math.Abs(d.x) < a.size.x * sa.x + b.size.x * sb.x && 2 * Math.Abs(d.y) < a.size.y * sa.y + b.size.y * sb.y;
    }
}
