// The example host: plays Unity's part for the game's scripts on the engine stand-in in stubs/.
// It builds each scene (Scenes.cs), runs frames and turns typed lines into input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host {
    /// <summary>
    /// Last pointer position the host set; "move" offsets from it and "release" ends the touch
    /// there.
    /// </summary>
    Vector2 pointer;

    /// <summary>
    /// An unknown platform name makes Enum.Parse throw. The pointer starts off-screen at (-1, -1)
    /// and Ended, so no button stays held from an earlier host. The closing frame gives the menu's
    /// scripts their Start.
    /// </summary>
    public Host(string platform = null) {
        Application.platform = platform == null ? RuntimePlatform.LinuxPlayer : Enum.Parse<RuntimePlatform>(platform);
        Input.keys.Clear();
        Input.Pointer(new Vector2(-1, -1), TouchPhase.Ended);
        Scenes.Register();
        Engine.Load("main_menu");
        Engine.Frame();
    }

    /// <summary>
    /// Only the first argument is read, as the platform. Scripts run through MethodInfo.Invoke,
    /// which wraps what they throw in a TargetInvocationException, hence the inner message.
    /// </summary>
    public static void Main(string[] args) {
        Host host = new Host(args.FirstOrDefault());
        string line;
        while ((line = Console.ReadLine()) != null) {
            try { Console.Write(host.Do(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

    // Runs one command and the frames it takes (one, unless it says otherwise); returns what it prints.
    public string Do(string line) {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word reads as 0, so "wait" alone runs no frames. The invariant culture keeps
        // "0.1" a decimal on any locale.
        float Number(int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0;
        Collider Other() => Find(w[1]).GetComponent<Collider>();
        switch (w.FirstOrDefault()) {
            case null: return "";
            case "press":
                // "press Volante 80 0": Volante's inset (50, 50, 200, 200) has centre (150, 150),
                // so the pointer lands at (230, 150).
                Vector2 center = Find(w[1]).GetComponent<GUITexture>().pixelInset.center;
                Point(new Vector2(center.x + Number(2), center.y + Number(3)), TouchPhase.Began);
                break;
            case "move": Point(new Vector2(pointer.x + Number(1), pointer.y + Number(2)), TouchPhase.Moved); break;
            case "release": Point(pointer, TouchPhase.Ended); break;
            case "click": Do("press " + w[1]); return Do("release");
            // The key is dropped after the last waited frame with no frame after it, so scripts
            // see it released only when the next command runs frames.
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(w[1]);
                Input.keys.Add(key);
                Wait(Number(2));
                Input.keys.Remove(key);
                return "";
            case "wait": Wait(Number(1)); return "";
            case "show": return (w.Length > 1 ? Show(Find(w[1])) : Application.loadedLevelName) + "\n";
            // The physics that the stand-in does not simulate: readings and the truck's contacts.
            case "speed":
                GameObject camion = Find("Camion");
                camion.GetComponent<Rigidbody>().velocity = camion.transform.forward * Number(1);
                // The rpm goes to every wheel collider on the truck and its children.
                foreach (WheelCollider wheel in camion.GetComponentsInChildren(typeof(WheelCollider))) wheel.rpm = Number(2);
                break;
            case "enter": Engine.Contact(Find("Camion"), Other(), true); break;
            case "leave": Engine.Contact(Find("Camion"), Other(), false); break;
            case "hit": Engine.Collide(Find("Camion"), Other()); break;
            default: return "unknown command: " + line + "\n";
        }
        // Commands that break out of the switch run exactly one frame.
        Engine.Frame();
        return "";
    }

    void Point(Vector2 position, TouchPhase phase) {
        pointer = position;
        Input.Pointer(position, phase);
    }

    static void Wait(float seconds) {
        // Seconds divided by 0.02 and rounded: 0.1 gives 5 frames, 1 gives 50.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
    }

    /// <summary>
    /// Only public instance fields are listed, so properties such as Transform.position do not
    /// show.
    /// </summary>
    static string Show(GameObject o) => o.name + (o.activeInHierarchy ? "" : " (inactive)") + string.Concat(o.GetComponents<Component>().Select(c =>
        "\n  " + c.GetType().Name + ":" + string.Concat(c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => " " + f.Name + "=" + Format(f.GetValue(c))))));

    /// <summary>
    /// Engine objects print by name, arrays as comma-joined elements, and null as "null".
    /// </summary>
    static string Format(object value) => value is UnityEngine.Object o ? o.name : value is Array a ? string.Join(",", a.Cast<object>()) : value?.ToString() ?? "null";
}
