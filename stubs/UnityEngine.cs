// Stand-in for the Unity engine: what the scripts call, and the least a host needs to run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public static Vector2 zero => new Vector2();
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3();
    public static Vector3 up => N.Vector3.UnitY;
    public static Vector3 right => N.Vector3.UnitX;
    public static Vector3 forward => N.Vector3.UnitZ;
    public Vector3 normalized => Equals(zero) ? zero : N.Vector3.Normalize(this);
    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
    public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
    public static Vector3 operator -(Vector3 a) => N.Vector3.Negate(a);
    public static Vector3 operator *(Vector3 a, float f) => N.Vector3.Multiply(a, f);
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion
{
    internal N.Quaternion q;
    const float Rad = MathF.PI / 180;
    public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { q = q };
    public static Quaternion identity => N.Quaternion.Identity;
    public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad);
    public static Quaternion operator *(Quaternion a, Quaternion b) => a.q * b.q;
    public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);

    // Pitch and yaw off the turned forward axis; no script reads the roll.
    public Vector3 eulerAngles
    {
        get
        {
            Vector3 f = this * Vector3.forward;
            return new Vector3((MathF.Asin(-f.y) / Rad + 360) % 360, (MathF.Atan2(f.x, f.z) / Rad + 360) % 360, 0);
        }
    }
}

public enum Space { World, Self }

public class Object
{
    internal static List<GameObject> live = new List<GameObject>();
    static List<GameObject> dying = new List<GameObject>();

    /// <summary>
    /// References into the copied hierarchy are remapped, but other arrays and lists stay shared
    /// with the original, and the name is kept; Unity gives the copy its own arrays and lists and
    /// appends (Clone) to its name.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        var map = new Dictionary<object, object>();
        GameObject copy = Clone(original as GameObject ?? (original as Component).gameObject, map);
        foreach (Component c in map.Values.OfType<Component>())
            for (Type t = c.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is object v && map.TryGetValue(v, out object to)) f.SetValue(c, to);
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Wake(copy);
        return (T)map[original];
    }

    static GameObject Clone(GameObject g, Dictionary<object, object> map)
    {
        var c = (GameObject)(map[g] = g.MemberwiseClone());
        c.components = g.components.ConvertAll(x => (Component)(map[x] = x.MemberwiseClone()));
        c.transform.children = g.transform.children.ConvertAll(x => Clone(x.gameObject, map).transform);
        return c;
    }

    /// <summary>
    /// Only this object leaves the live list and gets OnDisable, at the end of Frame; Unity also
    /// destroys its children and calls OnDestroy.
    /// </summary>
    public static void Destroy(GameObject g) => dying.Add(g);
    public static T FindObjectOfType<T>() => live.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    internal static void Wake(GameObject g)
    {
        live.Add(g);
        g.SendMessage("Awake");
        g.SendMessage("OnEnable");
        foreach (Transform t in g.transform.children.ToArray()) Wake(t.gameObject);
    }

    public static void Frame()
    {
        foreach (GameObject g in live.Where(g => !g.started).ToArray())
        {
            g.started = true;
            g.SendMessage("Start");
        }
        foreach (GameObject g in live.ToArray()) g.SendMessage("Update");
        foreach (GameObject g in dying)
        {
            g.transform.parent = null;
            live.Remove(g);
            g.SendMessage("OnDisable");
        }
        dying.Clear();
    }
}

public class GameObject : Object
{
    public string name;
    public int layer;
    internal List<Component> components = new List<Component>();
    internal bool started;

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
    }

    public Transform transform => GetComponent<Transform>();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Nothing runs on adding; Unity calls Awake and OnEnable at once on an active object, where
    /// here they wait for Wake.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
            b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, value == null ? null : new[] { value });
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    Transform p;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get => p;
        // The local position is kept, so the world position changes; setting parent in Unity keeps
        // the world position.
        set { p?.children.Remove(this); p = value; value?.children.Add(this); }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        get => p == null ? localPosition : p.position + p.rotation * localPosition;
        set => localPosition = p == null ? value : (Quaternion)N.Quaternion.Inverse(p.rotation.q) * (value - p.position);
    }

    public Quaternion rotation
    {
        get => p == null ? localRotation : p.rotation * localRotation;
        set => localRotation = p == null ? value : N.Quaternion.Inverse(p.rotation.q) * value.q;
    }

    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 forward => rotation * Vector3.forward;

    public void Rotate(float x, float y, float z, Space relativeTo)
    {
        if (relativeTo == Space.Self) localRotation *= Quaternion.Euler(x, y, z);
        else rotation = Quaternion.Euler(x, y, z) * rotation;
    }

    public void Rotate(Vector3 eulers, Space relativeTo) => Rotate(eulers.x, eulers.y, eulers.z, relativeTo);
}

public class Collider : Component { }
public class BoxCollider : Collider { public Vector3 center, size; }
/// <summary>
/// velocity is a plain field: nothing moves the body or applies gravity, as Unity's physics would.
/// </summary>
public class Rigidbody : Component { public Vector3 velocity; }

public struct RaycastHit
{
    public float distance;
    public Transform transform;
}

public static class Physics
{
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
    {
        hit = new RaycastHit { distance = maxDistance };
        // The boxes stand unturned.
        foreach (BoxCollider b in Object.live.Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components).OfType<BoxCollider>())
        {
            N.Vector3 o = origin - b.transform.position - b.center, d = direction.normalized, h = b.size * 0.5f;
            N.Vector3 t1 = (-h - o) / d, t2 = (h - o) / d, near = N.Vector3.Min(t1, t2), far = N.Vector3.Max(t1, t2);
            float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z)), exit = MathF.Min(far.X, MathF.Min(far.Y, far.Z));
            if (enter >= 0 && enter <= exit && enter < hit.distance) hit = new RaycastHit { distance = enter, transform = b.transform };
        }
        return hit.transform != null;
    }
}

/// <summary>
/// An unknown name gives 1 &lt;&lt; -1, the sign bit, where Unity's GetMask leaves it out.
/// </summary>
public struct LayerMask { public static int GetMask(string layerName) => 1 << Array.IndexOf(new[] { "Default", "Player" }, layerName); }
public enum CursorLockMode { None, Locked }
public static class Cursor { public static CursorLockMode lockState; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
/// <summary>
/// Fixed, unlike Unity's, which measures each frame.
/// </summary>
public static class Time { public static float deltaTime = 0.02f; }
public class SerializeField : Attribute { }
