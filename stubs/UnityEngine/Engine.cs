// Stand-in for the Unity engine, which can't run here: not Unity, only the members that src/,
// examples/Host and stubs/iTween.cs call, behaving as the scripts rely on. Nothing is simulated
// or drawn; the host builds the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    // Copies an object with its children and components into the scene; references inside the
    // copy point into the copy, others stay.
    public static GameObject Instantiate(GameObject original)
    {
        Dictionary<object, object> copies = new();
        GameObject copy = Copy(original, null, copies);
        foreach (Component component in copies.Values.OfType<Component>())
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(component, Relink(field.GetValue(component), copies));
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
    {
        GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
        copy.tag = original.tag;
        copy.SetActive(original.activeSelf);
        copy.transform.position = original.transform.position;
        copy.transform.localScale = original.transform.localScale;
        copy.transform.eulerAngles = original.transform.eulerAngles;
        if (parent != null)
            copy.transform.parent = parent;
        copies[original] = copy;
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            clone.awoken = clone.started = false;
            copy.components.Add(clone);
            copies[component] = clone;
        }
        foreach (GameObject child in original.children)
            Copy(child, copy.transform, copies);
        return copy;
    }

    static object Relink(object value, Dictionary<object, object> copies)
    {
        if (value is Array array)
        {
            Array relinked = (Array)array.Clone();
            for (int index = 0; index < array.Length; index++)
                relinked.SetValue(Relink(array.GetValue(index), copies), index);
            return relinked;
        }
        return value is Object && copies.TryGetValue(value, out object copy) ? copy : value;
    }

    // Takes a component off its object, or an object and its children out of the scene, at once.
    public static void DestroyImmediate(Object obj)
    {
        if (obj is Component component)
            component.gameObject.components.Remove(component);
        else
            Engine.Detach((GameObject)obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        Engine.kept.Add((GameObject)target);
    }
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal readonly List<GameObject> children = new();
    bool active = true;

    // A new object stands at the root of the scene.
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.roots.Add(this);
    }

    public bool activeSelf { get { return active; } }

    public void SetActive(bool value) { active = value; }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    // Calls the method, public or private, on each MonoBehaviour of this object.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            Engine.Call(behaviour, methodName, value);
    }

    // Finds only active objects in the scene, children included.
    public static GameObject Find(string name) { return Engine.Find(name, false); }
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool awoken, started;

    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
}

public class MonoBehaviour : Component
{
    // Calls the method after that much scaled time, unless this object has left the scene by then.
    public void Invoke(string methodName, float time)
    {
        Engine.invokes.Add((this, methodName, Time.time + time));
    }
}

// Position and localPosition are one value here.
public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    Vector3 angles;
    Transform parentTransform;

    public Vector3 localPosition { get { return position; } set { position = value; } }

    // Read back in 0 to 360, as Unity does.
    public Vector3 eulerAngles
    {
        get { return angles; }
        set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
    }

    static float Wrap(float angle) { return (angle % 360 + 360) % 360; }

    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            Engine.Detach(gameObject);
            parentTransform = value;
            (value == null ? Engine.roots : value.gameObject.children).Add(gameObject);
        }
    }
}

public static class Time
{
    public static float timeScale = 1;
    public static float time;
    public static float deltaTime;
}

// The scene and the frame loop, for the host.
public static class Engine
{
    public const float Step = 0.02f;
    internal static readonly List<GameObject> roots = new();
    internal static readonly HashSet<GameObject> kept = new();
    internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new();
    static float physicsTime;

    // An object that the host holds outside the scene, as a prefab.
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        roots.Remove(prefab);
        return prefab;
    }

    // Each frame: Awake, then Start, once for each new component of an active object; FixedUpdate
    // for each physics step of scaled time; Update; due Invokes.
    public static void Run(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--)
        {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = All(roots, false).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            for (physicsTime += Time.deltaTime; physicsTime >= Step - 1e-5f; physicsTime -= Step)
                foreach (MonoBehaviour behaviour in live)
                    Call(behaviour, "FixedUpdate");
            foreach (MonoBehaviour behaviour in live)
                Call(behaviour, "Update");
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (InScene(invoke.target.gameObject))
                    Call(invoke.target, invoke.method);
            }
        }
    }

    // Finds an object of the scene by name, children included, and inactive ones if asked.
    public static GameObject Find(string name, bool inactiveToo)
    {
        return All(roots, inactiveToo).FirstOrDefault(g => g.name == name);
    }

    internal static IEnumerable<GameObject> All(List<GameObject> objects, bool inactiveToo)
    {
        foreach (GameObject gameObject in objects.ToList().Where(g => inactiveToo || g.activeSelf))
        {
            yield return gameObject;
            foreach (GameObject child in All(gameObject.children, inactiveToo))
                yield return child;
        }
    }

    internal static void Detach(GameObject gameObject)
    {
        Transform parent = gameObject.transform.parent;
        (parent == null ? roots : parent.gameObject.children).Remove(gameObject);
    }

    static bool InScene(GameObject gameObject)
    {
        while (gameObject.transform.parent != null)
            gameObject = gameObject.transform.parent.gameObject;
        return roots.Contains(gameObject);
    }

    // Calls a script's method by name; an exception is printed, as Unity logs it, and play goes on.
    internal static void Call(MonoBehaviour target, string method, object value = null)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            info?.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (TargetInvocationException exception)
        {
            Console.WriteLine("Exception: " + exception.InnerException);
        }
    }
}
