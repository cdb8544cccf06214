// A plain stand-in for the Unity engine, which is not on these machines: what the scripts call,
// and Engine, through which the host (the example) runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // A destroyed object, or a component of one, tests false.
    public static implicit operator bool(Object obj) => obj != null && !(obj is Component c ? c.gameObject : obj).destroyed;

    /// <summary>
    /// Only the object's own components are copied, field by field, and its children are not, where
    /// Unity copies the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        foreach (Component c in original.components)
        {
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = clone;
            clone.Add(copy);
        }
        return clone;
    }

    /// <summary>
    /// Takes effect at once, where Unity destroys at the end of the frame; children, found by
    /// parent, go too.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
        Engine.Scene.Remove(obj);
        Engine.Scene.Where(o => o.transform.parent == obj.transform).ToList().ForEach(Destroy);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    private bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.Scene.Add(this);
    }

    public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only sets the flag: unlike Unity, no OnEnable or OnDisable is sent to the object's scripts.
    /// </summary>
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        Add(c);
        return c;
    }

    internal void Add(Component c)
    {
        components.Add(c);
        if (c is MonoBehaviour b && activeInHierarchy)
        {
            b.Send("Awake");
            if (b.enabled)
            {
                b.Send("OnEnable");
            }
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

    public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    private bool on = true;

    public bool enabled
    {
        get { return on; }
        set
        {
            bool changed = on != value;
            on = value;
            if (changed && this is MonoBehaviour b && gameObject.activeInHierarchy)
            {
                b.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

// World position and rotation; a child does not follow its parent.
public class Transform : Component
{
    public Vector3 position;
    private Quaternion rot = Quaternion.identity;

    public Transform parent { get; private set; }

    public Quaternion rotation { get { return rot; } set { rot = N.Quaternion.Normalize(value); } }
    /// <summary>
    /// The same rotation as rotation, where Unity's localRotation is relative to the parent.
    /// </summary>
    public Quaternion localRotation { get { return rot; } set { rotation = value; } }

    public Vector3 right => rot * Vector3.right;
    public Vector3 up => rot * Vector3.up;
    public Vector3 forward => rot * Vector3.forward;

    public void SetParent(Transform p) => parent = p;
    public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    public void Rotate(float x, float y, float z) => rotation = rot * Quaternion.Euler(x, y, z);
}

// On a canvas at the origin, anchored at its lower-left corner.
public class RectTransform : Transform
{
    public Vector2 anchoredPosition { get { return position; } set { position = value; } }
}

public static class Engine
{
    // An object taken out of the scene is a prefab: it gets no frames, and Find doesn't see it.
    public static readonly List<GameObject> Scene = new();
    public static Action<int> LevelBuilder;
    internal static int? nextLevel;

    public static void Start(int level)
    {
        Time.timeScale = 1;
        Input.held = false;
        Input.NextFrame();
        Load(level);
    }

    static void Load(int level)
    {
        Scene.ToList().ForEach(Object.Destroy);
        Application.loadedLevel = level;
        LevelBuilder(level);
    }

    internal static List<T> All<T>() => Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    // A script gets Start before its first message.
    static void Send(string message)
    {
        foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b && b.enabled && b.gameObject.activeInHierarchy))
        {
            if (!b.started)
            {
                b.started = true;
                b.Send("Start");
            }
            b.Send(message);
        }
    }

    // A frame of 0.02 s; a level asked for replaces the scene at the end.
    public static void Frame(Action events)
    {
        Input.NextFrame();
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            Physics.Simulate();
        }
        Send("Update");
        events?.Invoke();
        foreach (Camera cam in All<Camera>().Where(c => c.enabled))
        {
            Camera.current = cam;
            Send("OnWillRenderObject");
        }
        Camera.current = null;
        if (nextLevel is int level)
        {
            nextLevel = null;
            Load(level);
        }
    }
}

// A box centred on its object.
public class Collider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;
}

public class Collision
{
    public Collider collider;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool useGravity = true;
    internal Vector3 force;
    internal List<Collider> touching = new();

    public void AddForce(Vector3 f) => force += f;
}

public static class Physics
{
    // Hits solid colliders within the distance, but not one that the ray starts in.
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
    {
        N.Vector3 d = N.Vector3.Normalize(direction);
        return Engine.All<Collider>().Any(c =>
        {
            N.Vector3 p = c.transform.position - origin, half = (N.Vector3)c.size / 2;
            N.Vector3 t1 = (p - half) / d, t2 = (p + half) / d, near = N.Vector3.Min(t1, t2), far = N.Vector3.Max(t1, t2);
            float enter = Math.Max(near.X, Math.Max(near.Y, near.Z));
            // Triggers are never hit, where Unity's queries hit them by default.
            return !c.isTrigger && enter >= 0 && enter <= Math.Min(maxDistance, Math.Min(far.X, Math.Min(far.Y, far.Z)));
        });
    }

    public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, maxDistance);

    // Each body gets gravity and its forces, moves, and rests on a solid collider that it falls onto.
    internal static void Simulate()
    {
        // Only the body's own scripts get messages, and only OnTriggerStay and OnCollisionEnter;
        // Unity also tells the other object and sends enter, stay and exit of both kinds.
        List<Collider> colliders = Engine.All<Collider>();
        foreach (Rigidbody rb in Engine.All<Rigidbody>().Where(rb => rb))
        {
            Transform t = rb.transform;
            var self = rb.GetComponent<Collider>();
            float y = t.position.y;
            rb.velocity += (rb.force + new Vector3(0, rb.useGravity ? -9.81f : 0, 0)) * 0.02f;
            rb.force = Vector3.zero;
            t.position += rb.velocity * 0.02f;
            List<Collider> touched = rb.touching;
            rb.touching = colliders.Where(c => c != self && c && Enumerable.Range(0, 3).All(i =>
                Math.Abs(t.position[i] - c.transform.position[i]) <= (self.size[i] + c.size[i]) / 2 + 0.01f)).ToList();
            foreach (Collider c in rb.touching)
            {
                float top = c.transform.position.y + (c.size.y + self.size.y) / 2;
                if (c.isTrigger)
                {
                    Message(rb, "OnTriggerStay", c);
                }
                else if (!touched.Contains(c))
                {
                    Message(rb, "OnCollisionEnter", new Collision { collider = c });
                }
                if (!c.isTrigger && y >= top - 0.01f && rb.velocity.y <= 0)
                {
                    t.position.y = top;
                    rb.velocity.y = 0;
                }
            }
        }
    }

    static void Message(Component body, string message, object arg)
    {
        body.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList().ForEach(b => b.Send(message, arg));
    }
}

public class Animator : Behaviour
{
    public float speed = 1;
    private readonly HashSet<string> on = new();

    public void SetBool(string name, bool value) => _ = value ? on.Add(name) : on.Remove(name);
    public bool GetBool(string name) => on.Contains(name);
}

public enum DepthTextureMode
{
    None,
    Depth
}

// Draws nothing: the renderer is not rebuilt.
public class Camera : Behaviour
{
    public static Camera current;
    public float fieldOfView = 60;
    public DepthTextureMode depthTextureMode;
    public RenderTexture targetTexture;

    public void Render()
    {
    }
}

public class Texture : Object
{
}

public class RenderTexture : Texture
{
    public RenderTexture(int width, int height, int depth)
    {
    }
}

public class Material : Object
{
    private readonly Dictionary<string, object> properties = new();

    public void SetVector(string name, Vector3 value) => properties[name] = value;
    public Vector3 GetVector(string name) => (Vector3)properties.GetValueOrDefault(name, Vector3.zero);
    public void SetTexture(string name, Texture value) => properties[name] = value;
    public Texture GetTexture(string name) => (Texture)properties.GetValueOrDefault(name);
}

public static class Shader
{
    private static readonly HashSet<string> keywords = new();

    public static void EnableKeyword(string keyword) => keywords.Add(keyword);
    public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
    public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
}

// The host sets the pointer and its button before each frame; a press puts it down unmoved.
public static class Input
{
    public static Vector3 mousePosition;
    public static bool held;
    private static Vector3 last, delta;
    private static bool wasHeld, down;

    internal static void NextFrame()
    {
        delta = wasHeld ? mousePosition - last : Vector3.zero;
        last = mousePosition;
        down = held && !wasHeld;
        wasHeld = held;
    }

    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButton(int button) => button == 0 && held;
    /// <summary>
    /// Any axis but Mouse X reads vertical movement, and movement counts only while the button was
    /// held; Unity reads the named axis whatever the button, and throws for an undefined one.
    /// </summary>
    public static float GetAxis(string axisName) => (axisName == "Mouse X" ? delta.x : delta.y) * 0.1f;
}

public static class Time
{
    public static float timeScale = 1;
    /// <summary>
    /// A fixed 0.02 s per frame, scaled, where Unity measures the real frame.
    /// </summary>
    public static float deltaTime => 0.02f * timeScale;
}

public static class PlayerPrefs
{
    private static readonly Dictionary<string, int> ints = new();

    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public static class Application
{
    public static int loadedLevel { get; internal set; }

    // The level replaces the scene at the end of the frame.
    public static void LoadLevel(int index) => Engine.nextLevel = index;
}

public class ExecuteInEditMode : Attribute
{
}

public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored: unlike Unity, AddComponent adds no required component.
    /// </summary>
    public RequireComponent(Type requiredComponent)
    {
    }
}
