// Stand-in for the Unity engine: the members the game calls, and Engine, the loop a host drives.
// No rendering or physics; what a player would see or hear is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new();
    static List<(MonoBehaviour owner, IEnumerator body, double wake)> routines = new();
    internal static int frames;
    public static List<string> log = new();

    static double time => frames * (double)Time.deltaTime;

    public static void Print(string line)
    {
        if (frames > 0)
        {
            log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static void Reset()
    {
        objects.Clear();
        routines.Clear();
        log.Clear();
        frames = 0;
        PlayerPrefs.ints.Clear();
    }

    static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

    // One frame: Awake for what became active (all before any Start), Start, Update, coroutines.
    public static void Step()
    {
        frames++;
        List<MonoBehaviour> fresh;
        // Awake runs on the next Step here, unlike Unity, where activating an object calls its
        // Awake at once.
        while ((fresh = Live().Where(b => !b.awoken).ToList()).Count > 0)
        {
            foreach (var behaviour in fresh)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }
        foreach (var behaviour in Live().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (var behaviour in Live().Where(b => b.started && b.gameObject.activeInHierarchy))
        {
            Call(behaviour, "Update");
        }
        routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        foreach (var routine in routines.Where(r => r.wake <= time + 1e-4).ToList())
        {
            routines.Remove(routine);
            Advance(routine.owner, routine.body);
        }
    }

    internal static void Advance(MonoBehaviour owner, IEnumerator body)
    {
        if (body.MoveNext())
        {
            routines.Add((owner, body, time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    // Calls a script's method by name, as the engine's messages do.
    internal static void Call(object target, string method, params object[] args)
    {
        var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (found != null && found.GetParameters().Length == args.Length)
        {
            found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// Destroy acts at once here, unlike Unity, which destroys after the current frame's update
    /// loop.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            return;
        }
        // Its children go with it, being inactive now
        Engine.Print("destroy " + obj.name);
        ((GameObject)obj).destroyed = true;
    }

    // Scenes are never unloaded here.
    public static void DontDestroyOnLoad(Object target)
    {
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new();
    internal bool destroyed;
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active && !destroyed && transform.parent?.gameObject.activeInHierarchy != false;

    public void SetActive(bool value)
    {
        active = value;
        Engine.Print((value ? "show " : "hide ") + name);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

    public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

    public void SendMessage(string methodName, params object[] args)
    {
        foreach (var behaviour in GetComponents<MonoBehaviour>())
        {
            Engine.Call(behaviour, methodName, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    internal List<Transform> children = new();

    public Transform parent { get; private set; }

    public void SetParent(Transform parent)
    {
        this.parent = parent;
        // The transform is not removed from its old parent's children, unlike Unity, where
        // re-parenting moves it.
        parent?.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Advance(this, routine);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            Engine.Call(this, methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }

    public static void print(object message) => Debug.Log(message);
}

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => new(0, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 one => new(1, 1, 1);

    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a * (1 - t) + b * t;
}

public static class Physics2D
{
    public static Vector2 gravity = new(0, -9.81f);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class Collider2D : Component { }

public class BoxCollider2D : Collider2D { }

public class Joint2D : Component
{
    public Rigidbody2D connectedBody;
}

public class HingeJoint2D : Joint2D { }

public class DistanceJoint2D : Joint2D { }

// The scene gives the start state and which trigger leads to which state.
public class Animator : Component
{
    public string state;
    public Dictionary<string, string> transitions = new();
    public float speed = 1;

    public void SetTrigger(string name)
    {
        Engine.Print("trigger " + gameObject.name + " " + name);
        state = transitions.GetValueOrDefault(name, state);
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(state);
}

public record struct AnimatorStateInfo(string state)
{
    public bool IsName(string name) => state == name;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop;

    public void Play() => Engine.Print("play " + clip.name + (loop ? " (loop)" : ""));

    public void PlayOneShot(AudioClip clip) => Engine.Print("play " + clip.name);

    public void Stop() => Engine.Print("stop " + clip.name);
}

public class Camera : Component
{
    public static Camera main => GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

    /// <summary>
    /// The point is returned unchanged, unlike Unity, which maps it through the camera.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public enum KeyCode { Escape }

public static class Input
{
    public static KeyCode? keyDown;
    public static bool mouseHeld;
    public static Vector3 mousePosition;

    public static bool GetKeyDown(KeyCode key) => keyDown == key;

    public static bool GetMouseButton(int button) => mouseHeld;
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Time
{
    /// <summary>
    /// The frame time here is fixed at 0.02 seconds, unlike Unity, where it is the measured length
    /// of the last frame.
    /// </summary>
    public static readonly float deltaTime = 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Engine.Print(message.ToString());
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory here, unlike Unity, which saves PlayerPrefs to disk.
    /// </summary>
    internal static Dictionary<string, int> ints = new();

    public static int GetInt(string key, int defaultValue = 0) => ints.GetValueOrDefault(key, defaultValue);

    public static void SetInt(string key, int value) => ints[key] = value;
}

public record WaitForSeconds(float seconds);

public class HideInInspector : Attribute { }
