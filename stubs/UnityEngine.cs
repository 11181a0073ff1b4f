// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members that src/
// and example/ call, with the engine behaviour that the scripts rely on (shared/engine.md). It draws
// nothing and simulates no physics; the host (example/) registers the scenes, runs the frames and
// sets the input through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
    public string name;
    internal bool destroyed;

    // A root copy with the original's tag, active flag and copies of its children.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        // Only the tag, active flag, child names and hierarchy are copied, and no components,
        // unlike Unity, which clones every component with its values. A component passed as
        // original throws here.
        GameObject copy = ((GameObject)original).Copy();
        copy.name = original.name + "(Clone)";
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(Object obj) {
        // Only a GameObject can be destroyed here; Unity also takes a component and removes just
        // that component.
        Engine.endOfFrame.Add(() => ((GameObject)obj).DestroyNow());
    }

    public static T[] FindObjectsOfType<T>() where T : Object {
        return Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => new Object[] { o }.Concat(o.components)).OfType<T>().ToArray();
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public Transform transform;
    internal bool activeSelf = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name) {
        this.name = name;
        transform = new Transform();
        transform.gameObject = this;
        components.Add(transform);
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy {
        get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    /// <summary>
    /// Only the flag changes. OnEnable and OnDisable are never called, and a first activation gets
    /// Awake only at the next frame, where Unity runs these inside SetActive.
    /// </summary>
    public void SetActive(bool value) { activeSelf = value; }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        MonoBehaviour behaviour = component as MonoBehaviour;
        if (behaviour != null && activeInHierarchy) {
            behaviour.Wake();
        }
        return component;
    }

    public T GetComponent<T>() where T : Component {
        return components.OfType<T>().FirstOrDefault();
    }

    // The object itself first, then its children, depth first.
    public T GetComponentInChildren<T>() where T : Component {
        // Inactive children are searched too, unlike Unity, whose GetComponentInChildren skips
        // inactive objects by default.
        T found = GetComponent<T>();
        for (int i = 0; found == null && i < transform.children.Count; i++) {
            found = transform.children[i].gameObject.GetComponentInChildren<T>();
        }
        return found;
    }

    public static GameObject Find(string name) {
        return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public static GameObject FindWithTag(string tag) {
        return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    // Calls the method of that name on every script of the object that has one.
    public void SendMessage(string methodName, object value) {
        bool received = false;
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
            received |= behaviour.Call(methodName, value);
        }
        if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
    }

    internal GameObject Copy() {
        GameObject copy = new GameObject(name);
        copy.tag = tag;
        copy.activeSelf = activeSelf;
        foreach (Transform child in transform.children) {
            GameObject childCopy = child.gameObject.Copy();
            childCopy.name = child.gameObject.name;
            childCopy.transform.position = child.position;
            childCopy.transform.parent = copy.transform;
        }
        return copy;
    }

    internal void DestroyNow() {
        foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
        destroyed = true;
        transform.parent = null;
        Engine.objects.Remove(this);
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
    public override string ToString() { return gameObject.name + " (" + GetType().FullName + ")"; }
}

public class MonoBehaviour : Component {
    internal bool awoken, started;

    internal void Wake() {
        awoken = true;
        Call("Awake", null);
    }

    // Calls a method of the script by name, private ones too; an exception is logged, as the
    // engine's console would, and the game goes on.
    internal bool Call(string methodName, object value) {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null) return false;
        try {
            method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
        } catch (TargetInvocationException e) {
            Debug.Log("Exception: " + e.InnerException.Message);
        }
        return true;
    }

    // Runs the routine at once up to its first yield.
    public void StartCoroutine(IEnumerator routine) {
        Coroutine coroutine = new Coroutine { owner = this, routine = routine };
        if (coroutine.Step()) Engine.coroutines.Add(coroutine);
    }

    public void StopAllCoroutines() {
        Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) {
        StartCoroutine(Repeat(methodName, time, repeatRate));
    }

    IEnumerator Repeat(string methodName, float time, float repeatRate) {
        yield return new WaitForSeconds(time);
        while (true) {
            Call(methodName, null);
            yield return new WaitForSeconds(repeatRate);
        }
    }
}

internal class Coroutine {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    int frame;
    double resumeAt;

    internal bool Due { get { return Engine.frameCount > frame && Engine.time >= resumeAt - 1e-6; } }

    internal bool Step() {
        try {
            if (!routine.MoveNext()) return false;
        } catch (Exception e) {
            Debug.Log("Exception: " + e.Message);
            return false;
        }
        frame = Engine.frameCount;
        WaitForSeconds wait = routine.Current as WaitForSeconds;
        resumeAt = Engine.time + (wait == null ? 0 : wait.seconds);
        return true;
    }
}

public class Transform : Component, IEnumerable {
    /// <summary>
    /// A plain field: children do not move with their parent, unlike Unity, where a child's world
    /// position follows the parent.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Transform parent {
        get { return parentTransform; }
        set {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }
    }

    public int childCount { get { return children.Count; } }

    public Transform Find(string name) {
        return children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
}

public class RectTransform : Component {
    public Vector2 anchoredPosition;
}

public class Rigidbody : Component {
    /// <summary>
    /// Nothing moves the body by its velocity here, unlike Unity's physics, which integrates it
    /// each step.
    /// </summary>
    public Vector3 velocity;
    public RigidbodyConstraints constraints;
    public void MovePosition(Vector3 position) { transform.position = position; }
}

[Flags]
public enum RigidbodyConstraints {
    FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
}

public class Collider : Component {
}

public class Collision {
    public GameObject gameObject;
    public Collision(GameObject other) { gameObject = other; }
}

public class Camera : Component {
    public static Camera main {
        get {
            GameObject camera = GameObject.FindWithTag("MainCamera");
            return camera == null ? null : camera.GetComponent<Camera>();
        }
    }
}

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

    // t is clamped to 0..1, so t = 1 gives b exactly.
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
        if (t >= 1f) return b;
        if (t <= 0f) return a;
        return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
    }
}

public struct Vector3 {
    public float x, y, z;
    public static Vector3 zero = new Vector3(0, 0, 0);
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
}

public struct Quaternion {
    public static Quaternion identity = new Quaternion();
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Time {
    public static float timeScale = 1f;
    /// <summary>
    /// Every frame is a fixed 1/60 s of game time, where Unity's deltaTime is the measured frame
    /// time.
    /// </summary>
    public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
}

public enum KeyCode { None, Escape }

public static class Input {
    internal static bool down, up;
    internal static KeyCode key;
    public static Vector3 mousePosition;
    /// <summary>
    /// The button argument is ignored, so every button index reports the one press, unlike Unity,
    /// which tracks each button separately.
    /// </summary>
    public static bool GetMouseButtonDown(int button) { return down; }
    public static bool GetMouseButtonUp(int button) { return up; }
    public static bool GetKeyDown(KeyCode code) { return key == code; }
}

public static class Screen {
    public static int width;
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class WaitForEndOfFrame {
}

public static class Random {
    internal static System.Random random = new System.Random();
    public static int Range(int min, int max) { return random.Next(min, max); }
}

// Kept in memory; where the host names a file, read from it at start and written on each change.
public static class PlayerPrefs {
    internal static SortedDictionary<string, string> values = new SortedDictionary<string, string>();
    internal static string file;

    public static int GetInt(string key) {
        int value;
        return values.ContainsKey(key) && int.TryParse(values[key], out value) ? value : 0;
    }

    public static string GetString(string key) { return values.ContainsKey(key) ? values[key] : ""; }
    public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

    public static void SetString(string key, string value) {
        values[key] = value;
        if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
    }

    public static IDictionary<string, string> All { get { return values; } }
}

public static class Application {
    public static int targetFrameRate;
    public static int loadedLevel;
    public static string loadedLevelName;

    public static void LoadLevel(string name) { Engine.endOfFrame.Add(() => Engine.Load(name, false)); }
    public static void LoadLevel(int index) { LoadLevel(Engine.scenes[index].Key); }
    public static void LoadLevelAdditiveAsync(string name) { Engine.endOfFrame.Add(() => Engine.Load(name, true)); }
    public static void Quit() { Engine.quit = true; }
}

// The host's side of the engine: scenes, frames and input.
public static class Engine {
    internal const float FrameSeconds = 1f / 60f;
    internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static List<Action> endOfFrame = new List<Action>();
    internal static int frameCount;
    internal static double time;
    public static bool quit;
    public static List<string> loadedScenes = new List<string>();

    public static void AddScene(string name, Action build) {
        scenes.Add(new KeyValuePair<string, Action>(name, build));
    }

    // A new start: the save is read from the file, if one is named, and the first scene built.
    public static void Start(string scene, string saveFile) {
        objects.Clear(); coroutines.Clear(); endOfFrame.Clear(); loadedScenes.Clear();
        frameCount = 0; time = 0; quit = false; Time.timeScale = 1f;
        PlayerPrefs.values.Clear();
        PlayerPrefs.file = saveFile;
        if (saveFile != null && File.Exists(saveFile)) {
            foreach (string line in File.ReadAllLines(saveFile)) {
                string[] pair = line.Split('\t');
                PlayerPrefs.values[pair[0]] = pair[1];
            }
        }
        Load(scene, false);
    }

    internal static void Load(string name, bool additive) {
        int index = scenes.FindIndex(s => s.Key == name);
        if (index < 0) {
            Debug.Log("Scene '" + name + "' couldn't be loaded");
            return;
        }
        if (!additive) {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            loadedScenes.Clear();
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
        }
        loadedScenes.Add(name);
        scenes[index].Value();
    }

    public static void Press(float x, float y) { Input.down = true; Input.mousePosition = new Vector3(x, y, 0); }
    public static void Release(float x, float y) { Input.up = true; Input.mousePosition = new Vector3(x, y, 0); }
    public static void Key(KeyCode code) { Input.key = code; }

    public static void Frame() {
        frameCount++;
        MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (MonoBehaviour b in live) if (!b.awoken) b.Wake();
        foreach (MonoBehaviour b in live) if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; b.Call("Start", null); }
        // FixedUpdate runs exactly once a frame here, where Unity runs it zero or more times a
        // frame by its fixed timestep.
        foreach (MonoBehaviour b in live) if (b.gameObject.activeInHierarchy) b.Call("FixedUpdate", null);
        foreach (MonoBehaviour b in live) if (b.gameObject.activeInHierarchy) b.Call("Update", null);
        foreach (Coroutine c in coroutines.ToList()) {
            if (!c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
            else if (c.Due && !c.Step()) coroutines.Remove(c);
        }
        List<Action> actions = endOfFrame.ToList();
        endOfFrame.Clear();
        foreach (Action action in actions) action();
        time += Time.deltaTime;
        Input.down = Input.up = false;
        Input.key = KeyCode.None;
    }
}
}
