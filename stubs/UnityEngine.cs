// Stand-in for the Unity engine; Engine, its own entry, runs frames for the example.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal bool destroyed;
    public string name;
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    // Fields that referred inside the original refer to the clone's counterparts.
    public static GameObject Instantiate(GameObject original, Vector3? position = null, Quaternion? rotation = null)
    {
        var map = new Dictionary<Object, Object>();
        var clone = Clone(original.transform, map);
        clone.name += "(Clone)";
        clone.transform.localPosition = position ?? original.transform.localPosition;
        clone.transform.localRotation = rotation ?? original.transform.localRotation;
        foreach (var c in map.Values.OfType<Component>())
            foreach (var f in c.GetType().GetFields(All))
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
        foreach (var b in clone.Behaviours()) if (b.Live) b.Wake();
        return clone;
    }

    static GameObject Clone(Transform t, Dictionary<Object, Object> map)
    {
        var g = new GameObject(t.gameObject.name) { tag = t.tag, layer = t.gameObject.layer, activeSelf = t.gameObject.activeSelf };
        (map[t], g.transform.localPosition, g.transform.localRotation) = (g.transform, t.localPosition, t.localRotation);
        foreach (var c in t.gameObject.components.Skip(1)) g.components.Add((Component)(map[c] = (Component)c.MemberwiseClone()));
        foreach (var child in t.children) Clone(child, map).transform.SetParent(g.transform);
        return (GameObject)(map[t.gameObject] = g);
    }

    /// <summary>
    /// Destroys at once and sends OnDisable but no OnDestroy in this stub; Unity destroys at the
    /// end of the frame and then sends OnDestroy.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        foreach (var b in obj.Behaviours()) if (b.awake && b.Live) b.Send("OnDisable");
        foreach (var g in obj.Tree().ToList()) { GameObject.all.Remove(g); g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
    }
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal List<Component> components = new();
    public string tag = "Untagged";
    public int layer;
    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); all.Add(this); }
    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    /// <summary>
    /// A new behaviour wakes at the next Engine.Frame in this stub; Unity runs Awake and OnEnable
    /// inside AddComponent on an active object.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    internal List<MonoBehaviour> Behaviours() => Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    /// <summary>
    /// Behaviours not yet awake wait for the next Engine.Frame here, whereas Unity runs their Awake
    /// and OnEnable during SetActive(true).
    /// </summary>
    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        activeSelf = value;
        foreach (var b in Behaviours()) if (b.awake) b.Send(value ? "OnEnable" : "OnDisable");
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool awake, started;
    internal bool Live => !destroyed && gameObject.activeInHierarchy;
    internal void Wake() { awake = true; Send("Awake"); Send("OnEnable"); }
    internal void Send(string message, params object[] args) => GetType().GetMethod(message, All)?.Invoke(this, args);
}

public class ScriptableObject : Object { public static T CreateInstance<T>() where T : ScriptableObject, new() => new(); }

public class Transform : Component
{
    internal List<Transform> children = new();
    public Vector3 localPosition, localScale;
    public Quaternion localRotation;
    public Transform parent { get; private set; }
    /// <summary>
    /// Keeps the local position, so the world position moves with the new parent; Unity's SetParent
    /// keeps the world position by default.
    /// </summary>
    public void SetParent(Transform p) { parent?.children.Remove(this); (parent = p)?.children.Add(this); }
    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);
    public Vector3 position { get => parent == null ? localPosition : parent.position + parent.rotation * localPosition; set => localPosition += value - position; }
}

public class Collider : Component
{
    public Vector3 center, size = Vector3.one;
    public bool isTrigger;
    internal Vector3 Min => transform.position + center - size * 0.5f;
    internal Vector3 Max => Min + size;
    internal bool Overlaps(Collider o) => Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y && Min.z < o.Max.z && o.Min.z < Max.z;
}

public class CharacterController : Collider
{
    public CharacterController() => (center, size) = (new Vector3(0, 1, 0), new Vector3(1, 2, 1));

    // Comes to rest on top of a solid collider that it was above.
    public void Move(Vector3 motion)
    {
        // Only lifts onto a collider it was above; walls and ceilings do not stop it, unlike
        // Unity's CharacterController.
        float bottom = Min.y;
        transform.position += motion;
        foreach (var c in Physics.Solid())
            if (c != this && Overlaps(c) && bottom >= c.Max.y - 0.001f) transform.position += Vector3.up * (c.Max.y - Min.y);
    }
}

public static class Physics
{
    internal static IEnumerable<Collider> Solid() => Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger);

    /// <summary>
    /// Ignores trigger colliders in this stub, whereas Unity's CheckSphere counts them by default.
    /// </summary>
    public static bool CheckSphere(Vector3 p, float radius, LayerMask mask) => Solid().Any(c =>
    {
        float D(float v, float min, float max) => Math.Max(Math.Max(min - v, v - max), 0);
        var d = new Vector3(D(p.x, c.Min.x, c.Max.x), D(p.y, c.Min.y, c.Max.y), D(p.z, c.Min.z, c.Max.z));
        return (mask.value & 1 << c.gameObject.layer) != 0 && d.x * d.x + d.y * d.y + d.z * d.z <= radius * radius;
    });
}

public static class Engine
{
    public static bool quit;
    static HashSet<(Collider, Collider)> touching = new();

    // Awake and OnEnable, Start before a first Update, Update, then trigger messages.
    public static void Frame()
    {
        var live = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (var b in live) if (!b.awake) b.Wake();
        foreach (var b in live) if (!b.started && b.Live) { b.started = true; b.Send("Start"); }
        foreach (var b in live) if (b.Live) b.Send("Update");
        var cs = Object.FindObjectsOfType<Collider>();
        var now = cs.SelectMany((a, i) => cs.Skip(i + 1).Where(b => (a.isTrigger || b.isTrigger) && a.Overlaps(b)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching).ToList()) Touch(a, b, "OnTriggerEnter");
        foreach (var (a, b) in touching.Except(now).ToList()) Touch(a, b, "OnTriggerExit");
        touching = now;
    }

    static void Touch(Collider a, Collider b, string message)
    {
        foreach (var (x, y) in new[] { (a, b), (b, a) }) foreach (var m in x.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send(message, y);
    }

    public static void Reset()
    {
        foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) Object.Destroy(g);
        touching.Clear();
        quit = false;
    }
}

public struct Vector2 { public float x, y; public Vector2(float x, float y) => (this.x, this.y) = (x, y); }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 zero => default;
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({R(x):F2}, {R(y):F2}, {R(z):F2})";
    static float R(float f) => MathF.Round(f, 2) + 0f;
}

// Turns about x and y only: bodies turn about y, cameras below them tilt about x; such turns add.
public struct Quaternion
{
    float x, y;
    public static Quaternion Euler(float x, float y, float z) => new() { x = x, y = y };
    public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(a.x + b.x, a.y + b.y, 0);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float p = q.x * MathF.PI / 180, t = q.y * MathF.PI / 180, y = v.y * MathF.Cos(p) - v.z * MathF.Sin(p), z = v.y * MathF.Sin(p) + v.z * MathF.Cos(p);
        return new Vector3(v.x * MathF.Cos(t) + z * MathF.Sin(t), y, z * MathF.Cos(t) - v.x * MathF.Sin(t));
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color yellow => new(1, 0.92f, 0.016f);
    public static Color blue => new(0, 0, 1);
    public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public struct LayerMask { public int value; }
public enum CursorLockMode { None, Locked }
public static class Cursor { public static bool visible = true; public static CursorLockMode lockState; }
public static class RenderSettings { public static Color fogColor; public static float fogDensity; }
/// <summary>
/// Every frame counts as 1/60 second here; Unity measures each frame's real duration.
/// </summary>
public static class Time { public static float deltaTime => 1f / 60; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Mathf { public static float Sqrt(float f) => MathF.Sqrt(f); public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max); }
public static class Random { public static Quaternion rotation => Quaternion.Euler(System.Random.Shared.Next(360), System.Random.Shared.Next(360), 0); }

// Draws nothing: there is no renderer.
public static class Gizmos { public static Color color; public static void DrawWireSphere(Vector3 c, float r) { } public static void DrawWireCube(Vector3 c, Vector3 s) { } }

public static class Application
{
    public static void Quit() { foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) b.Send("OnApplicationQuit"); Engine.quit = true; }
}

public class SerializeField : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string s) { } }
public class SpaceAttribute : Attribute { public SpaceAttribute(float f) { } }
public class TooltipAttribute : Attribute { public TooltipAttribute(string s) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
