// Stand-in for the Unity engine, which cannot run here: a plain scene, its frames and the types src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> scene = new();
    private static readonly HashSet<MonoBehaviour> started = new();

    public static List<T> Components<T>() => scene.SelectMany(obj => obj.components).OfType<T>().ToList();

    // events stands for input and physics, which come once the scripts have started.
    public static void Frame(float seconds, Action events)
    {
        Time.deltaTime = seconds;
        // Add is true only for a script not yet started.
        List<MonoBehaviour> fresh = Components<MonoBehaviour>().FindAll(started.Add);
        fresh.ForEach(script => script.Call("Awake"));
        fresh.ForEach(script => script.Call("Start"));
        events?.Invoke();
        Send("FixedUpdate");
        Send("Update");
        Components<MonoBehaviour>().ForEach(script => script.RunCoroutines());
        Send("LateUpdate");
        Input.keysDown.Clear();
        Input.axes.Clear();
    }

    private static void Send(string message) => Components<MonoBehaviour>().ForEach(script => script.Call(message));
}

public class GameObject
{
    internal readonly List<Component> components = new();
    public readonly Transform transform;
    public string tag = "Untagged";
    public int layer;

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>
    /// A message that no script defines is dropped silently here, whereas Unity's SendMessage with
    /// this signature logs an error when there is no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value)
    {
        components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Call(methodName, value));
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>() => Engine.Components<T>().FindAll(component => IsUnder((component as Component).transform)).ToArray();

    private bool IsUnder(Transform child) => child != null && (child == transform || IsUnder(child.parent));

    /// <summary>
    /// The object leaves the scene at once, whereas Unity delays destruction until after the
    /// current update loop.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);

    public static T FindObjectOfType<T>() => FindAnyObjectByType<T>();

    public static T FindAnyObjectByType<T>() => Engine.Components<T>().FirstOrDefault();
}

public class MonoBehaviour : Component
{
    private readonly Dictionary<IEnumerator, float> routines = new();

    // Runs to the next yield, then waits a frame or a WaitForSeconds.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines[routine] = (routine.Current as WaitForSeconds)?.seconds ?? 0f;
        }
        else
        {
            routines.Remove(routine);
        }
    }

    internal void RunCoroutines()
    {
        foreach ((IEnumerator routine, float wait) in routines.ToList())
        {
            if (wait > Time.deltaTime)
            {
                routines[routine] = wait - Time.deltaTime;
            }
            else
            {
                StartCoroutine(routine);
            }
        }
    }

    // Private methods too, as the engine calls them.
    internal void Call(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public record WaitForSeconds(float seconds);

// Rotations are kept, not applied to children.
public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion rotation;
    public Quaternion localRotation;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
}

// A sphere around its position.
public class Collider : Component
{
    public bool enabled = true;
    public float radius = 0.5f;
}

public class Renderer : Component
{
    public Material[] materials = { new() };
}

public class Material
{
    public Color color = new(1f, 1f, 1f, 1f);
}

public class Camera : Component
{
    public static Camera main => Engine.Components<Camera>().Find(camera => camera.CompareTag("MainCamera"));
}

public record struct Color(float r, float g, float b, float a);

public record struct Vector3(float x, float y, float z)
{
    public static readonly Vector3 zero = new();

    public float magnitude => MathF.Sqrt(Dot(this, this));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    /// <summary>
    /// A zero vector becomes NaN here, whereas Unity's Normalize sets a vector too small to
    /// normalize to zero.
    /// </summary>
    public void Normalize() => this = this * (1f / magnitude);

    // Shrinks the gap by e^(-deltaTime / smoothTime) a frame, never past the target.
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
    {
        Vector3 next = target - (target - current) * MathF.Exp(-Time.deltaTime / smoothTime);
        currentVelocity = (next - current) * (1f / Time.deltaTime);
        return next;
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion Euler(Vector3 euler) => new(euler);
}

public record struct LayerMask(int value)
{
    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int value) => new(value);
}

public record struct RaycastHit(Vector3 point);

public static class Physics
{
    // The nearest hit; a collider that already holds the start is not hit.
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        float nearest = maxDistance;
        foreach (Collider collider in Engine.Components<Collider>())
        {
            Vector3 toCenter = collider.transform.position - origin;
            float reach = radius + collider.radius;
            float along = Vector3.Dot(toCenter, direction);
            float distance = along - MathF.Sqrt(reach * reach - Vector3.Dot(toCenter, toCenter) + along * along);
            if (collider.enabled && (layerMask & 1 << collider.gameObject.layer) != 0 && toCenter.magnitude > reach && distance >= 0f && distance < nearest)
            {
                nearest = distance;
                hitInfo.point = origin + direction * distance + (toCenter - direction * distance) * (radius / reach);
            }
        }
        return nearest < maxDistance;
    }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);

    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public static class Time
{
    public static float deltaTime;
}

// The example sets these for the next frame.
public static class Input
{
    public static readonly HashSet<KeyCode> keysDown = new();
    public static readonly Dictionary<string, float> axes = new();

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    /// <summary>
    /// An axis not set this frame reads 0, whereas Unity throws for an axis name that its input
    /// settings do not define.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

/// <summary>
/// Only these two keys exist here, unlike Unity's full key list, so parsing any other key name
/// throws.
/// </summary>
public enum KeyCode { R, Escape }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public enum CursorLockMode { None, Locked }

public static class PlayerPrefs
{
    private static readonly Dictionary<string, float> floats = new();

    /// <summary>
    /// Values live in memory for this process only, whereas Unity keeps them between runs.
    /// </summary>
    public static float GetFloat(string key, float defaultValue) => floats.GetValueOrDefault(key, defaultValue);

    public static void SetFloat(string key, float value) => floats[key] = value;
}

public class SerializeField : Attribute
{
}
