// Stand-in for the Unity engine: objects, components, behaviours, input and the frame loop.
// It loads no scene files and renders nothing: a host builds each scene and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Only a null reference is false here; in Unity a destroyed object is false too.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;
}

public class GameObject : Object
{
    // The objects of the loaded scene.
    internal static List<GameObject> scene = new List<GameObject>();
    internal List<Component> components = new List<Component>();

    public string name;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Any(required.requiredType.IsInstanceOfType))
            {
                AddComponent(required.requiredType);
            }
        }
        // Awake and OnEnable are never called in this stub; Unity calls both when a behaviour is
        // added.
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A tag with no object gives null, and an undefined tag gives null too, unlike Unity, which
    /// throws for it.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);

    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

    public void SendMessage(string methodName, object value)
    {
        foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
        {
            behaviour.Call(methodName, value);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
}

public class MonoBehaviour : Component
{
    internal bool started;
    bool isEnabled = true;

    public bool enabled
    {
        get => isEnabled;
        // Enabling calls no OnEnable here, unlike Unity.
        set
        {
            if (isEnabled && !value)
            {
                isEnabled = false;
                Call("OnDisable", null);
            }
            isEnabled = value;
        }
    }

    public static void print(object message) => Console.WriteLine(message);

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { owner = this, routine = routine };
        Engine.Step(coroutine);
        return coroutine;
    }

    // Start, Update and the On... messages are found by name, private ones too.
    internal void Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // A message with no receiver does nothing here; Unity's SendMessage logs an error by
        // default.
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    internal Type requiredType;

    public RequireComponent(Type requiredType) => this.requiredType = requiredType;
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wait;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// Stand-in only: the engine's player loop, which the host runs for a given time.
public static class Engine
{
    public const float frameLength = 1f / 60;
    static List<Coroutine> coroutines = new List<Coroutine>();

    // Runs a coroutine to its next yield: WaitForSeconds waits in scaled time, any other yield a frame.
    internal static void Step(Coroutine coroutine)
    {
        coroutines.Remove(coroutine);
        if (coroutine.routine.MoveNext())
        {
            coroutine.wait = coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0;
            coroutines.Add(coroutine);
        }
    }

    static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeSelf && GameObject.scene.Contains(behaviour.gameObject);

    public static void Run(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / frameLength); frames > 0; frames--)
        {
            Time.deltaTime = frameLength * Time.timeScale;
            var pending = coroutines.ToList();
            var behaviours = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }
            foreach (var behaviour in behaviours.Where(b => b.started && Live(b)))
            {
                behaviour.Call("Update", null);
            }
            foreach (var coroutine in pending)
            {
                coroutine.wait -= Time.deltaTime;
                if (!GameObject.scene.Contains(coroutine.owner.gameObject))
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.wait <= 0)
                {
                    Step(coroutine);
                }
            }
            Input.EndFrame();
        }
    }
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();
    static HashSet<string> pressed = new HashSet<string>();

    /// <summary>
    /// An unset axis reads 0 without smoothing; Unity throws for an undefined axis and smooths
    /// keyboard input.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

    public static bool GetMouseButtonDown(int button) => pressed.Contains("mouse " + button);

    // Stand-in only: the host holds an axis until it sets it again, and presses a button
    // ("Jump", "mouse 0") for the next frame.
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;

    public static void Press(string buttonName) => pressed.Add(buttonName);

    internal static void EndFrame() => pressed.Clear();
}

// Keeps the parameters; a trigger stays set, as no animation here consumes it.
public class Animator : Component
{
    Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void SetBool(string name, bool value) => parameters[name] = value;

    public void SetTrigger(string name) => parameters[name] = true;

    public void SetFloat(string name, float value) => parameters[name] = value;

    public bool GetBool(string name) => parameters.GetValueOrDefault(name) is true;

    public float GetFloat(string name) => parameters.GetValueOrDefault(name) as float? ?? 0;
}

public class SpriteRenderer : Component
{
    public bool flipX;
}

public static class Debug
{
    // There is no renderer, so nothing is drawn.
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}
