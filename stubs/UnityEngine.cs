// Stand-in for the Unity engine: only the members this game calls, and a plain frame loop
// (Start, Update, coroutines, 2D triggers, destruction at frame end). No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static void Destroy(Object obj) => Engine.doomed.Add(obj);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject g = new GameObject { tag = original.tag };
        g.transform.position = position;
        foreach (Component c in original.gameObject.components)
        {
            Component k = (Component)c.MemberwiseClone();
            k.gameObject = g;
            g.components.Add(k);
        }
        return (T)g.components[original.gameObject.components.IndexOf(original)];
    }
}

public class GameObject : Object
{
    public string tag;
    public Transform transform = new();
    internal List<Component> components = new();

    // A prefab is not live in the scene: it only serves Instantiate.
    public GameObject(bool prefab = false)
    {
        if (!prefab) Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool TryGetComponent<T>(out T component)
    {
        component = GetComponent<T>();
        return component != null;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine { owner = this, routine = routine };
        Engine.routines.Add(c);
        Engine.Step(c);
        return c;
    }

    public void StopCoroutine(Coroutine c) => Engine.routines.Remove(c);
    public void StopAllCoroutines() => Engine.routines.RemoveAll(c => c.owner == this);
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wake;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Transform
{
    public Vector3 position;
    public void Translate(Vector3 v) => position = new Vector3(position.x + v.x, position.y + v.y, position.z + v.z);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
}

public struct Quaternion
{
    public static Quaternion identity;
}

public class Color
{
    public static Color red = new Color(), cyan = new Color(), white = new Color();
}

public class Sprite : Object { }
public class ScriptableObject : Object { }

public class SpriteRenderer : Component
{
    public Color color = Color.white;
    public Sprite sprite;
}

// A square trigger of side size around its object's position.
public class Collider2D : Component
{
    public float size = 1f;
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Random
{
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

// The host's part: the scene's objects and the frame loop that runs them.
public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<Coroutine> routines = new();
    internal static List<Object> doomed = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Reset()
    {
        objects.Clear();
        routines.Clear();
        touching.Clear();
        Time.time = 0;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Time.deltaTime = 1f / 60;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in Live<MonoBehaviour>())
            {
                if (!m.started) Call(m, "Start");
                m.started = true;
                Call(m, "Update");
            }
            foreach (Coroutine c in routines.ToList())
            {
                if (c.wake <= Time.time && routines.Contains(c)) Step(c);
            }
            List<Collider2D> live = Live<Collider2D>();
            foreach (Collider2D a in live)
            {
                foreach (Collider2D b in live)
                {
                    if (a != b && Overlap(a, b) && touching.Add((a, b))) Send(a, "OnTriggerEnter2D", b);
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.ToList())
            {
                if (live.Contains(a) && live.Contains(b) && Overlap(a, b)) continue;
                touching.Remove((a, b));
                Send(a, "OnTriggerExit2D", b);
            }
            foreach (Object o in doomed)
            {
                if (o is Component k) k.gameObject.components.Remove(k);
                objects.Remove(o as GameObject);
                routines.RemoveAll(c => c.owner == o || c.owner.gameObject == o);
            }
            doomed.Clear();
        }
    }

    internal static void Step(Coroutine c)
    {
        if (c.routine.MoveNext()) c.wake = Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
        else routines.Remove(c);
    }

    static List<T> Live<T>() => objects.SelectMany(g => g.components).OfType<T>().ToList();

    static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        return Math.Abs(p.x - q.x) < (a.size + b.size) / 2 && Math.Abs(p.y - q.y) < (a.size + b.size) / 2;
    }

    // Unity finds a script's messages by name, private ones too.
    static void Call(MonoBehaviour m, string message, params object[] args) =>
        m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args);

    static void Send(Collider2D to, string message, Collider2D other)
    {
        foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, other);
    }
}
