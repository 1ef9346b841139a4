// Stand-in for the Unity engine: what this game calls, and a plain frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static void Destroy(Object obj) => Engine.doomed.Add(obj);

    /// <summary>
    /// The rotation argument is ignored, and components are copied with MemberwiseClone, so fields
    /// that point at other objects keep pointing at the originals; Unity applies the rotation and
    /// remaps references inside the cloned object.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject g = new() { tag = original.tag };
        g.transform.position = position;
        g.components = original.gameObject.components.ConvertAll(c => (Component)c.MemberwiseClone());
        g.components.ForEach(c => c.gameObject = g);
        return g.GetComponent<T>();
    }
}

public class GameObject : Object
{
    public string tag;
    public Transform transform = new();
    internal List<Component> components = new();
    internal bool started;

    // A prefab is not live in the scene.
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

    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
}

public class MonoBehaviour : Component
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new() { owner = this, routine = routine };
        Engine.routines.Add(c);
        Engine.Step(c);
        return c;
    }

    public void StopCoroutine(Coroutine c) => Engine.routines.Remove(c);
    public void StopAllCoroutines() => Engine.routines.RemoveAll(c => c.owner == this);
}

public class Coroutine { internal MonoBehaviour owner; internal IEnumerator routine; internal float wake; }

public record WaitForSeconds(float seconds);

public class Transform
{
    public Vector3 position;
    public void Translate(Vector3 v) => position = new(position.x + v.x, position.y + v.y, position.z + v.z);
}

public record struct Vector3(float x, float y, float z = 0);

public struct Quaternion { public static Quaternion identity; }
public class Color { public static Color red = new(), cyan = new(), white = new(); }
public class Sprite : Object { }
public class ScriptableObject : Object { }
public class SpriteRenderer : Component { public Color color = Color.white; public Sprite sprite; }
public class Collider2D : Component { }
public static class Time { public static float deltaTime, time; }

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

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
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Time.deltaTime = 1f / 60;
            Time.time += Time.deltaTime;
            foreach (GameObject g in objects.ToList())
            {
                if (!g.started) Send(g, "Start");
                g.started = true;
                Send(g, "Update");
            }
            foreach (Coroutine c in routines.ToList())
            {
                if (c.wake <= Time.time && routines.Contains(c)) Step(c);
            }
            List<Collider2D> live = objects.SelectMany(g => g.components).OfType<Collider2D>().ToList();
            HashSet<(Collider2D, Collider2D)> now = live.SelectMany(a => live.Where(b => a != b && Overlap(a, b)).Select(b => (a, b))).ToHashSet();
            foreach ((Collider2D a, Collider2D b) in now.Except(touching)) Send(a.gameObject, "OnTriggerEnter2D", b);
            foreach ((Collider2D a, Collider2D b) in touching.Except(now)) Send(a.gameObject, "OnTriggerExit2D", b);
            touching = now;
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

    /// <summary>
    /// Every collider counts as a unit square around its object's position, whatever its size, and
    /// any overlapping pair gets trigger messages; Unity uses the collider shapes and calls
    /// OnTriggerEnter2D only when a trigger collider and a Rigidbody2D take part.
    /// </summary>
    static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        return Math.Abs(p.x - q.x) < 1 && Math.Abs(p.y - q.y) < 1;
    }

    static void Send(GameObject g, string message, params object[] args)
    {
        foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
        {
            m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args);
        }
    }
}
