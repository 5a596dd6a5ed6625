// A plain stand-in for the Unity engine, not a rebuild: what src/ and the example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public void Set(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => this * (1 / magnitude);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion identity => default;
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * t;
}

public enum KeyCode { W, A, S, D, R }

public static class Time
{
    public static float time;
    /// <summary>
    /// Fixed at 1/64 second, unlike Unity, where deltaTime is the measured time of the last frame.
    /// </summary>
    public static float deltaTime => 1f / 64;
}

public static class Input
{
    internal static HashSet<string> held = new(), before = new();
    public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
    public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}

public class RequireComponent : Attribute
{
    public RequireComponent(Type type) { }
}

public class Object
{
    /// <summary>
    /// Unlike Unity, the copy is always made active and the rotation argument is ignored; Unity
    /// keeps the original's active state and applies the rotation.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        var map = new Dictionary<Object, Object>();
        var copy = Copy(original.gameObject, map);
        foreach (var o in map.Values)
            foreach (var f in o.GetType().GetFields())
                if (f.GetValue(o) is Object v && map.TryGetValue(v, out var n))
                    f.SetValue(o, n);
        copy.activeSelf = true;
        copy.transform.position = position;
        return (T)map[original];
    }

    static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
    {
        var copy = (GameObject)(map[g] = (Object)g.MemberwiseClone());
        Engine.scene.Add(copy);
        copy.components = g.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
        copy.transform.children = g.transform.children.Select(c => Copy(c.gameObject, map).transform).ToList();
        return copy;
    }

    /// <summary>
    /// Casts to GameObject, so destroying a component throws here, whereas Unity removes only that
    /// component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((Time.time + t, (GameObject)obj));
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    internal List<Component> components = new();
    public GameObject(string name) { this.name = name; Engine.scene.Add(this); AddComponent<Transform>(); }
    public Transform transform => (Transform)components[0];
    /// <summary>
    /// Only sets the flag; Unity would also call OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// World positions only: children do not follow their parent.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    internal List<Transform> children = new();
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
    public Vector3 right => TransformDirection(Vector3.right);
    public Transform GetChild(int index) => children[index];
    public void Translate(float x, float y, float z) => position += TransformDirection(new Vector3(x, y, z));

    public Vector3 TransformDirection(Vector3 d)
    {
        float a = eulerAngles.z * MathF.PI / 180, cos = MathF.Cos(a), sin = MathF.Sin(a);
        return new Vector3(d.x * cos - d.y * sin, d.x * sin + d.y * cos, d.z);
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
}

public class Renderer : Behaviour
{
}

public class Camera : Behaviour
{
    public float orthographicSize;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public class Animation : Behaviour
{
    public string clip;
    public void Play(string animation) => clip = animation;
}

public class Collider2D : Behaviour
{
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
    public void AddForce(Vector2 force) => velocity = (Vector3)velocity + (Vector3)(force * Time.deltaTime);
    public void AddTorque(float torque) => angularVelocity += torque * Time.deltaTime;
}

public static class Physics2D
{
    public static HashSet<(Collider2D, Collider2D)> ignored = new();
    public static void IgnoreCollision(Collider2D a, Collider2D b) { ignored.Add((a, b)); ignored.Add((b, a)); }
}

public static class Engine
{
    public static List<GameObject> scene = new();
    public static int physicsSteps = 1;
    internal static List<(float due, GameObject g)> destroys = new();
    static List<(float due, MonoBehaviour owner, IEnumerator routine)> routines = new();
    static HashSet<MonoBehaviour> started = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Reset()
    {
        scene.Clear(); destroys.Clear(); routines.Clear(); started.Clear(); touching.Clear(); Physics2D.ignored.Clear(); Input.held.Clear();
        Time.time = 0;
    }

    public static void Frame(params string[] held)
    {
        Time.time += Time.deltaTime;
        (Input.before, Input.held) = (Input.held, new(held));
        Live(started.Add).ForEach(b => Call(b, "Start"));
        for (int step = 0; step < physicsSteps; step++)
        {
            Live(started.Contains).ForEach(b => Call(b, "FixedUpdate"));
            foreach (var r in Active<Rigidbody2D>())
            {
                r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
                r.transform.rotation.eulerAngles.z += r.angularVelocity * Time.deltaTime;
            }
        }
        var boxes = Active<BoxCollider2D>().Where(c => c.enabled).ToList();
        // Every overlapping pair is reported as a trigger, unlike Unity, which sends
        // OnTriggerEnter2D only when a collider is a trigger and a Rigidbody2D is involved.
        var now = boxes.SelectMany(a => boxes.Where(b => a != b && Overlap(a, b)).Select(b => ((Collider2D)a, (Collider2D)b)))
            .Where(p => !Physics2D.ignored.Contains(p)).ToHashSet();
        Trigger(now.Except(touching), "OnTriggerEnter2D");
        Trigger(touching.Except(now), "OnTriggerExit2D");
        touching = now;
        Live(started.Contains).ForEach(b => Call(b, "Update"));
        var due = routines.Where(r => r.due <= Time.time).ToList();
        routines.RemoveAll(due.Contains);
        due.ForEach(r => Step(r.owner, r.routine));
        destroys.Where(d => d.due <= Time.time).ToList().ForEach(d => Remove(d.g));
        destroys.RemoveAll(d => d.due <= Time.time);
    }

    static List<T> Active<T>() => scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

    static List<MonoBehaviour> Live(Func<MonoBehaviour, bool> filter) => Active<MonoBehaviour>().Where(filter).ToList();

    /// <summary>
    /// Axis-aligned test from centres and sizes; unlike Unity, it ignores rotation and collider
    /// offset.
    /// </summary>
    static bool Overlap(BoxCollider2D a, BoxCollider2D b) => Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
        && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;

    static void Trigger(IEnumerable<(Collider2D, Collider2D)> pairs, string message)
    {
        foreach (var (a, b) in pairs.ToList())
            Live(m => m.gameObject == a.gameObject).ForEach(m => Call(m, message, b));
    }

    static void Call(MonoBehaviour b, string message, params object[] args)
    {
        if (b.GetType().GetMethod(message)?.Invoke(b, args) is IEnumerator routine)
            Step(b, routine);
    }

    static void Step(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((Time.time + ((WaitForSeconds)routine.Current).seconds, owner, routine));
    }

    static void Remove(GameObject g)
    {
        scene.Remove(g);
        g.transform.children.ForEach(c => Remove(c.gameObject));
    }
}
