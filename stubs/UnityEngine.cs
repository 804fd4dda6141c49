// Stand-in for the Unity engine: only what AdsControl, the player and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour
{
    static readonly List<MonoBehaviour> scene = new();
    static readonly List<(float at, IEnumerator routine)> waiting = new();
    static float time;

    /// <summary>
    /// Gives the component itself; in Unity it is the GameObject the component sits on.
    /// </summary>
    public MonoBehaviour gameObject => this;
    public static MonoBehaviour[] FindObjectsOfType(Type type) => scene.FindAll(type.IsInstanceOfType).ToArray();
    /// <summary>
    /// Removes the object at once; Unity delays destruction to the end of the frame.
    /// </summary>
    public static void Destroy(MonoBehaviour obj) => scene.Remove(obj);
    public static void DontDestroyOnLoad(MonoBehaviour target) { }

    // Awake, then Start unless Awake destroyed it.
    public static T Load<T>() where T : MonoBehaviour
    {
        var behaviour = (T)Activator.CreateInstance(typeof(T), true);
        scene.Add(behaviour);
        behaviour.SendMessage("Awake");
        if (scene.Contains(behaviour)) behaviour.SendMessage("Start");
        return behaviour;
    }

    /// <summary>
    /// A missing method throws here; Unity's default only logs an error.
    /// </summary>
    public void SendMessage(string methodName) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);

    public void Tap(float x, float y)
    {
        GUI.tap = new Vector3(x, y, 0);
        SendMessage("OnGUI");
        GUI.tap = null;
    }

    public static void StartCoroutine(IEnumerator routine)
    {
        // Only WaitForSeconds may be yielded here, and time moves only by Wait; Unity also accepts
        // null and follows game time.
        if (routine.MoveNext()) waiting.Add((time + ((WaitForSeconds)routine.Current).seconds, routine));
    }

    public static void Wait(float seconds)
    {
        time += seconds;
        foreach (var due in waiting.FindAll(w => w.at <= time))
        {
            waiting.Remove(due);
            StartCoroutine(due.routine);
        }
    }
}

public record WaitForSeconds(float seconds);
public class GUIStyle { }
public class Texture2D { }
public record struct Vector3(float x, float y, float z) { public static Vector3 zero; }
public struct Quaternion { public static Quaternion identity; }

// AdsControl neither moves nor turns its GUI: only the scale is kept.
public record struct Matrix4x4(Vector3 scale)
{
    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new(s);
}

public record struct Rect(float x, float y, float width, float height)
{
    public bool Contains(Vector3 p) => p.x >= x && p.y >= y && p.x <= x + width && p.y <= y + height;
}

public static class Screen { public static int width, height; }

public static class GUI
{
    public static Matrix4x4 matrix = new(new Vector3(1, 1, 1));
    public static int depth;
    internal static Vector3? tap;

    static Rect OnScreen(Rect r) => new(r.x * matrix.scale.x, r.y * matrix.scale.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
    public static void DrawTexture(Rect position, Texture2D image) => Console.WriteLine("DrawTexture " + OnScreen(position));
    public static void Label(Rect position, string text, GUIStyle style) => Console.WriteLine("Label " + text);
    public static bool Button(Rect position, string text, GUIStyle style) => tap is Vector3 t && OnScreen(position).Contains(t);
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();
    public static bool HasKey(string key) => ints.ContainsKey(key);
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void DeleteAll() => ints.Clear();

    public static void SetInt(string key, int value)
    {
        ints[key] = value;
        Console.WriteLine("PlayerPrefs " + key + " " + value);
    }
}

public static class Application { public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url); }

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}
