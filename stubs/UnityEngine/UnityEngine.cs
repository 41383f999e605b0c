// A plain stand-in for the Unity engine, which is not rebuilt: no renderer, physics or sound, only
// the members the scripts call. The host (example/) sets visibility, keys and collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static Object Instantiate(Object original) => original.Copy();

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = (GameObject)original.Copy();
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    internal virtual Object Copy() => (Object)MemberwiseClone();

    /// <summary>
    /// Unity destroys at the end of the frame; this stub removes a component at once, and a
    /// destroyed GameObject is only detached from its parent and keeps its components.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is Component component)
            component.gameObject._components.Remove(component);
        else if (obj is GameObject gameObject)
            gameObject.transform.parent = null;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> _components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(Transform));
    }

    public bool activeSelf { get; private set; } = true;
    public void SetActive(bool value) => activeSelf = value;

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        _components.Add(component);
        return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() =>
        _components.OfType<T>().Concat(transform._children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

    // How the host delivers Awake, Start, Update and OnCollisionEnter2D to the scripts.
    public void SendMessage(string methodName, object value = null)
    {
        // Unity by default logs an error when no script has the method; here a missing receiver is
        // silently skipped.
        foreach (MonoBehaviour script in _components.OfType<MonoBehaviour>().ToList())
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    internal override Object Copy()
    {
        GameObject copy = new GameObject(name) { tag = tag, layer = layer };
        foreach (Component component in _components.Where(c => c != transform))
        {
            Component componentCopy = (Component)component.Copy();
            componentCopy.gameObject = copy;
            copy._components.Add(componentCopy);
        }
        foreach (Transform child in transform._children)
            ((GameObject)child.gameObject.Copy()).transform.parent = copy.transform;
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour { }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    private Transform _parent;
    internal readonly List<Transform> _children = new List<Transform>();

    public Transform parent
    {
        get => _parent;
        set
        {
            _parent?._children.Remove(this);
            _parent = value;
            _parent?._children.Add(this);
        }
    }

    public int childCount => _children.Count;
    public Transform GetChild(int index) => _children[index];
    /// <summary>
    /// Unity's Find also accepts slash-separated paths to deeper children; this stub matches only a
    /// direct child's name.
    /// </summary>
    public Transform Find(string name) => _children.Find(c => c.gameObject.name == name);

    // Euler angles in degrees, turned about z, then x, then y.
    public void Rotate(float x, float y, float z) =>
        rotation = rotation * Quaternion.AngleAxis(y, 0, 1, 0) * Quaternion.AngleAxis(x, 1, 0, 0) * Quaternion.AngleAxis(z, 0, 0, 1);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => MathF.Sqrt(x * x + y * y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    internal static Quaternion AngleAxis(float degrees, float x, float y, float z)
    {
        float sin = MathF.Sin(degrees * MathF.PI / 360);
        return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(degrees * MathF.PI / 360));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) =>
        new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                       a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color red => new Color(1, 0, 0, 1);
    public static Color white => new Color(1, 1, 1, 1);
}

public class Mesh : Object
{
    public Vector3[] vertices = new Vector3[0];
    public Color[] colors = new Color[0];
    public int[] triangles = new int[0];

    internal override Object Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(),
                                                  colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone() };
}

public class MeshFilter : Component
{
    public Mesh sharedMesh;
    /// <summary>
    /// Unity's mesh getter makes and returns a copy of a shared mesh on first access; here mesh and
    /// sharedMesh are the same object.
    /// </summary>
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
}

public class Material : Object
{
    private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
    public void SetColor(string propertyName, Color color) => _colors[propertyName] = color;
    public Color GetColor(string propertyName) => _colors[propertyName];
}

public class Renderer : Component
{
    public Material sharedMaterial;
    /// <summary>
    /// In Unity this property is read-only.
    /// </summary>
    public bool isVisible; // set by the host, which stands for the camera
}

public class MeshRenderer : Renderer { }

public enum ForceMode2D { Impulse = 1 }

public class Rigidbody2D : Component
{
    public float mass = 1;
    public bool freezeRotation;
    public Vector2 velocity;

    /// <summary>
    /// The mode argument is ignored: every force acts as an impulse, changing velocity by force
    /// over mass at once, whereas Unity applies forces in its physics step.
    /// </summary>
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
}

public class Collider2D : Behaviour { }

public class BoxCollider2D : Collider2D { }

// Made by the host for a touched object; names the object holding its (or a parent's) Rigidbody2D.
public class Collision2D
{
    public readonly GameObject gameObject;

    public Collision2D(GameObject hit)
    {
        Transform body = hit.transform;
        while (body != null && body.GetComponent<Rigidbody2D>() == null)
            body = body.parent;
        gameObject = (body ?? hit.transform).gameObject;
    }

    public Transform transform => gameObject.transform;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float pitch = 1;
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public static class LayerMask
{
    public static readonly List<string> Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
    public static int NameToLayer(string layerName) => Layers.IndexOf(layerName);
}

public static class Random
{
    private static readonly System.Random s_random = new System.Random();
    public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
}

public enum KeyCode { Escape = 27, Mouse0 = 323 }

// The host marks the keys pressed and released in this frame.
public static class Input
{
    public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>(), KeysUp = new HashSet<KeyCode>();
    public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    public static bool GetKeyUp(KeyCode key) => KeysUp.Contains(key);
}

// Stand-ins for the phone's player activity: calls are written down, not sent.
public class AndroidJavaObject
{
    public readonly List<string> Calls = new List<string>();

    public T Call<T>(string methodName, params object[] args)
    {
        Calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        return default(T);
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    private static readonly Dictionary<string, AndroidJavaObject> s_statics = new Dictionary<string, AndroidJavaObject>();
    private readonly string _className;

    public AndroidJavaClass(string className) { _className = className; }

    public T GetStatic<T>(string fieldName)
    {
        string key = _className + "." + fieldName;
        s_statics.TryAdd(key, new AndroidJavaObject());
        return (T)(object)s_statics[key];
    }
}
