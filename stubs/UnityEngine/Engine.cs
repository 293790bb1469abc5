// Stand-in for the Unity engine's player loop (Engine, called by the host) and static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> Objects = new List<GameObject>();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Routines = new List<(MonoBehaviour, IEnumerator)>();
    internal static readonly List<(GameObject target, float time)> Destroys = new List<(GameObject, float)>();
    internal static int FrameCount;

    public static void Frame()
    {
        FrameCount++;
        Time.Tick();
        foreach (MonoBehaviour b in Running())
        {
            if (!b || !b.enabled || !b.gameObject.activeInHierarchy)
                continue;
            if (!b._started)
            {
                b._started = true;
                b.Send("Start");
            }
            b.Send("Update");
        }
        foreach ((MonoBehaviour owner, IEnumerator routine) in Routines.ToArray())
        {
            AsyncOperation operation = routine.Current as AsyncOperation;
            if (!owner || !owner.gameObject.activeInHierarchy || ((operation == null || operation.isDone) && !routine.MoveNext()))
                Routines.Remove((owner, routine));
        }
        foreach ((GameObject target, float time) destroy in Destroys.ToArray())
        {
            if (destroy.time <= Time.realtimeSinceStartup && Destroys.Remove(destroy))
                Object.Destroy(destroy.target);
        }
        Input.Down.Clear();
    }

    // A delayed Destroy does not count.
    public static bool Pending
    {
        get { return Running().Any(b => !b._started) || Routines.Count > 0; }
    }

    // A new scene.
    public static void Reset()
    {
        foreach (GameObject go in Objects.ToArray())
            Object.Destroy(go);
        Routines.Clear();
        Destroys.Clear();
    }

    static List<MonoBehaviour> Running()
    {
        return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.Behaviours()).Where(b => b.enabled).ToList();
    }
}

public static class Time
{
    static readonly Stopwatch Clock = Stopwatch.StartNew();
    static float _last;

    public static float deltaTime { get; private set; }
    public static float realtimeSinceStartup { get { return (float)Clock.Elapsed.TotalSeconds; } }

    internal static void Tick()
    {
        deltaTime = realtimeSinceStartup - _last;
        _last += deltaTime;
    }
}

public enum KeyCode
{
    Tab,
    Return,
    KeypadEnter,
}

public static class Input
{
    internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

    public static bool GetKeyDown(KeyCode key)
    {
        return Down.Contains(key);
    }

    // The host presses a key for the next frame.
    public static void Press(KeyCode key)
    {
        Down.Add(key);
    }
}

public enum RuntimePlatform
{
    IPhonePlayer,
    Android,
    LinuxPlayer,
}

public static class Application
{
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    /// <summary>
    /// This is a settable field starting at the temp folder, unlike Unity, where persistentDataPath
    /// is read-only.
    /// </summary>
    public static string persistentDataPath = Path.GetTempPath();

    // No browser here.
    public static string openedURL;

    public static bool isMobilePlatform { get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; } }

    /// <summary>
    /// This prints and records the URL instead of opening it as Unity does.
    /// </summary>
    public static void OpenURL(string url)
    {
        Console.WriteLine("OpenURL " + url);
        openedURL = url;
    }
}

// Done on the next frame.
public class AsyncOperation
{
    private readonly int _frame = Engine.FrameCount;

    public bool isDone { get { return Engine.FrameCount > _frame; } }
}

public static class Resources
{
    static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

    public static T Load<T>(string path) where T : Object
    {
        Assets.TryGetValue(path, out Object asset);
        return asset as T;
    }

    public static void Add(string path, Object asset)
    {
        Assets[path] = asset;
    }
}
