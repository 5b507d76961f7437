// Stand-in for the Unity engine (4.x API), with only the members that the game's scripts and the
// example host call. It renders, plays and simulates nothing: speeds and wheel rpm are readings the
// host sets, and contacts are opened and closed by the host. Frames, messages, input, prefs and
// resources it does for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
public enum KeyCode { W, S, Escape }
public enum TouchPhase { Began, Moved, Stationary, Ended }

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public Vector2 center => new Vector2(x + width / 2, y + height / 2);
    public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    public override string ToString() => $"({x}, {y}, {width}, {height})";
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public static class Mathf {
    public const float Rad2Deg = 57.29578f;
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float DeltaAngle(float current, float target) {
        float d = (target - current) % 360;
        return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
    }
}

public static class Time { public static float time, deltaTime; }

public static class Application {
    public static RuntimePlatform platform;
    public static string loadedLevelName;
    // Takes effect at the end of the frame, as in Unity.
    public static void LoadLevel(string name) { Engine.levelToLoad = name; }
}

public struct Touch { public Vector2 position; public TouchPhase phase; }

public static class Input {
    public static Vector3 mousePosition;
    public static Touch[] touches = new Touch[0];
    public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    static bool held, down;
    /// <summary>
    /// Only button 0 can read as held here; Unity reports the other mouse buttons too.
    /// </summary>
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetKey(KeyCode key) => keys.Contains(key);

    // Host side: one pointer, the left mouse button on desktop and a touch on IPhonePlayer/Android.
    public static void Pointer(Vector2 position, TouchPhase phase) {
        mousePosition = position;
        if (phase == TouchPhase.Began) held = down = true;
        if (phase == TouchPhase.Ended) held = false;
        bool phone = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        touches = phone ? new[] { new Touch { position = position, phase = phase } } : new Touch[0];
    }

    internal static void EndFrame() {
        down = false;
        if (touches.Length > 0) touches = touches[0].phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { position = touches[0].position, phase = TouchPhase.Stationary } };
    }
}

public static class PlayerPrefs {
    const string File = "PlayerPrefs.txt";
    static Dictionary<string, string> prefs;
    /// <summary>
    /// Prefs live in PlayerPrefs.txt in the working directory, and every Set rewrites that file at
    /// once. Unity keeps them in a per-platform store and writes them on Save or quit.
    /// </summary>
    static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(File)
        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();
    public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out string value) ? value : defaultValue;
    public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()));
    public static void SetString(string key, string value) {
        Prefs[key] = value;
        System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
    }
    public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
    public static void DeleteAll() { Prefs.Clear(); System.IO.File.Delete(File); }
}

public static class Resources {
    // A texture when NAME.png ships in the Resources folder, else null.
    public static Object Load(string path) =>
        System.IO.File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
}

public class Object { public virtual string name { get; set; } }
public class Texture : Object { }
public class Texture2D : Texture { }
public class AudioClip : Object { }

public class GameObject : Object {
    public string tag = "Untagged";
    public bool activeSelf = true;
    readonly List<Component> components = new List<Component>();
    public GameObject(string name) { this.name = name; Engine.objects.Add(this); AddComponent<Transform>(); }
    public Transform transform => GetComponent<Transform>();
    public Animation animation => GetComponent<Animation>();
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) { activeSelf = value; }
    /// <summary>
    /// No Awake or OnEnable is ever called here, unlike Unity, which calls them as the component is
    /// added. Start waits for the next frame's Engine.Each.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    // The object's own first, then its children's.
    public Component[] GetComponentsInChildren(Type type) => components.Where(type.IsInstanceOfType)
        .Concat(Engine.objects.Where(o => o.transform.parent == transform).SelectMany(o => o.GetComponentsInChildren(type))).ToArray();
    /// <summary>
    /// A tag no object carries gives null here, even if it is undefined, whereas Unity throws for
    /// an undefined tag.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag => gameObject.tag;
    public Transform transform => gameObject.transform;
    public GUITexture guiTexture => gameObject.GetComponent<GUITexture>();
    public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
    public AudioSource audio => gameObject.GetComponent<AudioSource>();
    public Collider collider => gameObject.GetComponent<Collider>();
}

public class Behaviour : Component { public bool enabled = true; }

// Positions and angles add up the parents' without turning by them: only turns about y are used.
public class Transform : Component {
    public Vector3 localPosition, localEulerAngles;
    public Transform parent;
    public Vector3 position {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
    public Vector3 eulerAngles => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
    public Vector3 forward {
        get {
            float yaw = eulerAngles.y / Mathf.Rad2Deg, pitch = eulerAngles.x / Mathf.Rad2Deg;
            return new Vector3(MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
        }
    }
    public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
    // For an object without a parent.
    public void LookAt(Transform target) {
        Vector3 d = target.position - position;
        localEulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * Mathf.Rad2Deg;
    }
}

public class GUITexture : Behaviour {
    public Texture texture;
    public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public Rect pixelInset;
    /// <summary>
    /// The hit test uses pixelInset alone; Unity also places a GUITexture by its transform's
    /// position and scale.
    /// </summary>
    public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
}

public class GUIText : Behaviour { public string text; }

public class AudioSource : Behaviour {
    public float pitch = 1;
    public AudioClip playedOneShot;
    public void PlayOneShot(AudioClip clip) { playedOneShot = clip; }
}

public class Animation : Behaviour {
    public string playing;
    public void Play(string animation) { playing = animation; }
    public void Stop() { playing = null; }
}

public class Rigidbody : Component { public Vector3 velocity, centerOfMass; }
public class Collider : Component { }
public class WheelCollider : Collider { public float rpm, motorTorque, brakeTorque, steerAngle; }
public class ConfigurableJoint : Component { public Rigidbody connectedBody; }
public class Collision { public Collider collider; }
public class WaitForSeconds { public readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

public class MonoBehaviour : Behaviour {
    internal bool started;
    /// <summary>
    /// A coroutine started in Start or Update that yields anything but WaitForSeconds resumes later
    /// in the same frame here. Unity resumes it on the next frame.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
    public void InvokeRepeating(string methodName, float time, float repeatRate) {
        Engine.pending.Add(new Engine.Pending { owner = this, invoke = methodName, at = Time.time + time, repeat = repeatRate });
    }
    public void CancelInvoke(string methodName) { Engine.pending.RemoveAll(p => p.owner == this && p.invoke == methodName); }
    internal void Call(string method, params object[] args) {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
    }
}

// The host's side: Unity's player loop, scene loading and the contacts that its physics would report.
public static class Engine {
    public const float FrameTime = 0.02f;
    public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    public static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Pending> pending = new List<Pending>();
    static readonly List<(GameObject obj, Collider other)> contacts = new List<(GameObject, Collider)>();
    internal static string levelToLoad;
    static int frames;

    internal class Pending { public MonoBehaviour owner; public string invoke; public float at, repeat; public IEnumerator routine; }

    public static void Load(string name) {
        objects.Clear(); pending.Clear(); contacts.Clear();
        Application.loadedLevelName = name;
        scenes[name]();
    }

    public static void Frame() {
        frames++;
        Time.deltaTime = FrameTime;
        Time.time = frames * FrameTime;
        Each(null);
        // FixedUpdate runs exactly once per frame, at a fixed 0.02 s. Unity may run it several
        // times or not at all in a frame.
        Each("FixedUpdate");
        foreach (var (obj, other) in contacts.ToArray()) Send(obj, "OnTriggerStay", other);
        Each("Update");
        foreach (Pending p in pending.ToArray()) {
            if (!pending.Contains(p) || Time.time < p.at - 0.001f) continue;
            if (p.routine != null) { pending.Remove(p); Resume(p.owner, p.routine); }
            else { p.at += p.repeat; p.owner.Call(p.invoke); }
        }
        Each("LateUpdate");
        Input.EndFrame();
        // Loading drops the old objects without the OnDisable and OnDestroy messages Unity sends
        // them.
        if (levelToLoad != null) { string name = levelToLoad; levelToLoad = null; Load(name); }
    }

    // Runs a coroutine to its next yield and schedules the rest after the WaitForSeconds it yields.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
        if (routine.MoveNext()) pending.Add(new Pending { owner = owner, routine = routine, at = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0) });
    }

    // Start once before the first message, then the message, to each live script.
    static void Each(string message) {
        foreach (MonoBehaviour b in objects.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray()) {
            if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
            if (!b.started) { b.started = true; b.Call("Start"); }
            if (message != null) b.Call(message);
        }
    }

    // An open contact sends OnTriggerStay every frame; closing it sends OnTriggerExit.
    public static void Contact(GameObject obj, Collider other, bool open) {
        if (open) contacts.Add((obj, other));
        else if (contacts.Remove((obj, other))) Send(obj, "OnTriggerExit", other);
    }

    public static void Collide(GameObject obj, Collider other) { Send(obj, "OnCollisionEnter", new Collision { collider = other }); }

    static void Send(GameObject root, string message, object arg) {
        foreach (MonoBehaviour b in root.GetComponentsInChildren(typeof(MonoBehaviour)))
            if (b.enabled && b.gameObject.activeInHierarchy) b.Call(message, arg);
    }
}
}
