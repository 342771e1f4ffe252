// Stand-in for Unity's engine (UnityEngine): only the members that src/Assets and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Position and rotation are ignored here, unlike Unity, which places the clone there. Fields
    /// that refer to the original object or its components are pointed at the clone's.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var clone = new GameObject(original.name + "(Clone)", original.components.Select(c => c.GetType()).ToArray());
        var own = new Dictionary<object, object> { [original] = clone };
        for (int i = 0; i < clone.components.Count; i++)
            own[original.components[i]] = clone.components[i];
        for (int i = 0; i < clone.components.Count; i++)
        {
            for (var type = clone.components[i].GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(original.components[i]);
                    field.SetValue(clone.components[i], value != null && own.TryGetValue(value, out var mapped) ? mapped : value);
                }
            }
        }
        clone.transform.parent = parent;
        return clone;
    }

    /// <summary>
    /// Unity removes the object at the end of the frame. This stub only detaches and deactivates
    /// it, so the object lingers in any list that holds it.
    /// </summary>
    public static void Destroy(GameObject gameObject)
    {
        gameObject.transform.parent = null;
        gameObject.SetActive(false);
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        if (!components.Any(typeof(Transform).IsAssignableFrom))
            AddComponent(typeof(Transform));
        foreach (var type in components)
            AddComponent(type);
    }

    public Transform transform => GetComponent<Transform>();
    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    // Calls the method of that name on each component that has one, as the engine sends Awake, Start and Update.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in components.ToArray())
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, value == null ? null : new[] { value });
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public class MonoBehaviour : Component
{
    float time;
    readonly List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();

    // Runs the routine up to its first yield now, and on from there once its WaitForSeconds has passed.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    // The engine's clock, sent as the message "PassTime" each frame.
    internal void PassTime(float seconds)
    {
        time += seconds;
        foreach (var waiting in routines.ToArray())
        {
            if (waiting.resumeAt <= time)
            {
                routines.Remove(waiting);
                StartCoroutine(waiting.routine);
            }
        }
    }
}

public class ScriptableObject : Object
{
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName;
    public string menuName;
    public int order;
}

public class WaitForSeconds
{
    public readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Vector3
{
    public static Vector3 zero => default;
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

    /// <summary>
    /// Unity's float Range can return the maximum, but here NextDouble stays below 1, so the result
    /// stays below it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static event Action quitting;

    /// <summary>
    /// Unlike Unity, which closes the player, this stub only raises quitting.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public class AudioClip : Object
{
}

// Stands in for the sound device: playing prints one line naming the clip, or the source without one.
public class AudioSource : Component
{
    public AudioClip clip;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
        Console.WriteLine("♪ " + (clip != null ? clip.name : gameObject.name));
    }

    public void Stop() => isPlaying = false;
}
