// Stand-in for the Unity engine: only the members that src/ and the example call.
using System.Collections;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// This stub makes an empty GameObject with the same name and ignores rotation, whereas Unity
    /// copies the original's components and children, applies the rotation and appends "(Clone)" to
    /// the name.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name);
        clone.transform.position = position;
        return clone;
    }
}

public class GameObject : Object
{
    readonly List<Component> components = new();
    public bool active = true;
    public readonly Transform transform;

    public GameObject(string name) => (this.name, transform) = (name, AddComponent<Transform>());

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component, IEnumerable
{
    readonly List<Transform> children = new();
    public Vector3 position;
    public Quaternion rotation;

    /// <summary>
    /// This stub only adds the child to the new parent's list, whereas Unity's parent also has a
    /// getter and removes the child from its old parent.
    /// </summary>
    public Transform parent { set => value.children.Add(this); }

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class MonoBehaviour : Component
{
    public static void print(object message) => Console.WriteLine(message);
}

public class Camera : Component { public float orthographicSize; }

public class ScriptableObject : Object { }
public class Texture2D : Object { }
public class RenderTexture : Object { }
public class SerializeFieldAttribute : Attribute { }

public record struct Vector3(float x, float y, float z);
public struct Quaternion { }
public enum KeyCode { R }

public static class Mathf
{
    public static float InverseLerp(float a, float b, float value) =>
        a == b ? 0f : Math.Clamp((value - a) / (b - a), 0f, 1f);
}

public static class Shader
{
    public static readonly Dictionary<string, object> globals = new();
    public static void SetGlobalTexture(string name, RenderTexture value) => globals[name] = value;
    public static void SetGlobalFloat(string name, float value) => globals[name] = value;
    public static void SetGlobalVector(string name, Vector3 value) => globals[name] = value;
}

public static class Input
{
    // Keys down this frame, set by the host.
    public static string[] keysDown = { };
    public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
    public static bool GetKeyDown(string name) => Array.IndexOf(keysDown, name) >= 0;
}

public static class Time { public static float deltaTime; }
