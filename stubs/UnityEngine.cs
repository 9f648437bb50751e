// Stand-in for the Unity engine: only the members the game's scripts call, plus Engine, the host's
// part (scene loading and frame stepping). No physics, picking, rendering or sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

/// <summary>
/// Imitates the Unity objects the game's scripts use, and Engine steps frames. Destroy marks a
/// GameObject and its children dead at once, so they compare equal to null and drop out of
/// GameObject.Find straight away; Unity keeps a destroyed object until the end of the current
/// frame.
/// </summary>
public class Object {
    internal bool destroyed;
    public virtual string name { get; set; }
    internal virtual bool dead => destroyed;

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
    public static bool operator !=(Object a, Object b) => !(a == b);
    static Object Live(Object o) => o is null || o.dead ? null : o;

    public static void Destroy(Object o) {
        // A component passed here is ignored, while Unity removes that component from its object.
        if (o is GameObject g && g != null) {
            if (g.activeInHierarchy) g.Broadcast(false);
            g.Kill();
        }
    }
}

public class GameObject : Object {
    internal static readonly List<GameObject> all = new();
    readonly List<Component> components = new();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    public GameObject gameObject => this;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    internal bool activeInHierarchy => activeSelf && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        if (c is Behaviour b && activeInHierarchy) b.Wake();
        return c;
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

    public void SetActive(bool value) {
        bool was = activeInHierarchy;
        activeSelf = value;
        if (was != activeInHierarchy) Broadcast(value);
    }

    public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);

    public void SendMessage(string method, object value = null) {
        // A method that no script on the object defines is skipped silently, while Unity, which
        // requires a receiver by default, logs an error for it.
        if (activeInHierarchy) foreach (var b in Behaviours()) b.Call(method, value);
    }

    internal List<Behaviour> Behaviours() => components.FindAll(c => c is Behaviour).ConvertAll(c => (Behaviour)c);

    // OnEnable or OnDisable to the enabled scripts of this object and of its active children.
    internal void Broadcast(bool on) {
        foreach (var b in Behaviours()) {
            if (on) b.Wake(); else if (b.enabled) b.Call("OnDisable");
        }
        foreach (var c in transform.children) if (c.gameObject.activeSelf) c.gameObject.Broadcast(on);
    }

    internal void Kill() {
        destroyed = true;
        foreach (var c in transform.children) c.gameObject.Kill();
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    internal override bool dead => gameObject.dead;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
    bool on = true, awoke;
    public bool enabled {
        get => on;
        set {
            if (on == value) return;
            on = value;
            if (gameObject.activeInHierarchy) {
                if (value) Wake(); else Call("OnDisable");
            }
        }
    }

    internal void Wake() {
        if (!awoke) {
            awoke = true;
            Call("Awake");
        }
        if (on) Call("OnEnable");
    }

    // Calls a script's method by name, passing the value only to a method that takes one.
    internal object Call(string method, object value = null) {
        var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return m?.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
    }
}

public class MonoBehaviour : Behaviour {
    internal bool started;
    public void StartCoroutine(string method, object value = null) => Engine.Run(this, method, (IEnumerator)Call(method, value));
    public void StopCoroutine(string method) => Engine.routines.RemoveAll(r => r.owner == this && r.name == method);
}

public class Transform : Component {
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
    internal readonly List<Transform> children = new();
    Transform up;

    public Transform parent {
        get => up;
        set {
            up?.children.Remove(this);
            up = value;
            value?.children.Add(this);
        }
    }

    public Vector3 position {
        // Only the parents' positions are summed and their rotation and scale are left out, unlike
        // Unity, where a child's world position goes through both.
        get => up == null ? localPosition : up.position + localPosition;
        set => localPosition = up == null ? value : value - up.position;
    }

    public Quaternion rotation => up == null ? localRotation : up.rotation * localRotation;

    // Degrees about the object's own axes, z first, then x, then y.
    public void Rotate(float x, float y, float z) =>
        localRotation = localRotation * Quaternion.Axis(0, 1, 0, y) * Quaternion.Axis(1, 0, 0, x) * Quaternion.Axis(0, 0, 1, z);

    /// <summary>
    /// Matches only direct children by exact name, while Unity's FindChild also takes a path such
    /// as a/b through deeper children.
    /// </summary>
    public Transform FindChild(string name) => children.Find(c => c.name == name);
    public Transform GetChild(int index) => children[index];
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    // Approximate, as in Unity: closer than 1e-5.
    public static bool operator ==(Vector3 a, Vector3 b) { var d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    internal static Quaternion Axis(float x, float y, float z, float degrees) {
        float s = MathF.Sin(degrees * MathF.PI / 360);
        return new(x * s, y * s, z * s, MathF.Cos(degrees * MathF.PI / 360));
    }
}

public struct Color {
    public float r, g, b, a;
}

public static class Mathf {
    public static float Abs(float f) => Math.Abs(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Time {
    public static float time, deltaTime;
}

// Set by the host: the pointer in screen pixels and the device's acceleration.
public static class Input {
    public static Vector3 mousePosition, acceleration;
    public static bool multiTouchEnabled;
}

// An orthographic camera on a 1280 x 720 screen.
public class Camera : Behaviour {
    public float orthographicSize = 5, pixelWidth = 1280, pixelHeight = 720;
    public static Camera main => GameObject.all.Find(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 p) {
        float k = 2 * orthographicSize / pixelHeight;
        return transform.position + new Vector3((p.x - pixelWidth / 2) * k, (p.y - pixelHeight / 2) * k, p.z);
    }
}

// Kept in memory for the run; a missing key is 0.
public static class PlayerPrefs {
    static readonly Dictionary<string, int> ints = new();
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Application {
    // The level loads at the next frame.
    public static void LoadLevel(int index) => Engine.level = index;
    public static void OpenURL(string url) => Console.WriteLine("Application: OpenURL " + url);
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Sprite : Object { }

public class SpriteRenderer : Component {
    public Sprite sprite;
    public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
}

public class Collider2D : Behaviour { }

public class PolygonCollider2D : Collider2D { }

public class AudioClip : Object { }

// Plays nothing; a clip counts as playing from Play until Stop.
public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

// The host's part: builders by build index, and one frame at a time in Unity's order.
public static class Engine {
    public static readonly Dictionary<int, Action> levels = new();
    internal static int level = -1, frame;
    internal static readonly List<Routine> routines = new();

    internal class Routine {
        public MonoBehaviour owner;
        public string name;
        public IEnumerator body;
        public float wake;
        public int frame;

        public void Schedule() {
            wake = Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0);
            frame = Engine.frame;
        }
    }

    internal static void Run(MonoBehaviour owner, string name, IEnumerator body) {
        var r = new Routine { owner = owner, name = name, body = body };
        if (!body.MoveNext()) return;
        r.Schedule();
        routines.Add(r);
    }

    public static void Step(float seconds) {
        if (level >= 0) {
            foreach (var g in GameObject.all.ToArray()) if (g.transform.parent == null) Object.Destroy(g);
            GameObject.all.Clear();
            routines.Clear();
            int l = level;
            level = -1;
            levels[l]();
        }
        frame++;
        Time.deltaTime = seconds;
        Time.time += seconds;
        Each(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
        Each(b => b.Call("FixedUpdate"));
        Each(b => b.Call("Update"));
        foreach (var r in routines.ToArray()) {
            if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
            else if (r.frame < frame && Time.time >= r.wake) {
                if (r.body.MoveNext()) r.Schedule(); else routines.Remove(r);
            }
        }
        Each(b => b.Call("LateUpdate"));
        GameObject.all.RemoveAll(g => g.destroyed);
    }

    static void Each(Action<MonoBehaviour> call) {
        foreach (var g in GameObject.all.ToArray()) {
            foreach (var b in g.Behaviours()) {
                if (b is MonoBehaviour m && m.enabled && g.activeInHierarchy) call(m);
            }
        }
    }
}

}
