using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh launch: an empty engine, the game's statics as a new process has
/// them, the example's scene loaded and its first frame run.
/// </summary>
static class Play
{
    static Dictionary<FieldInfo, object> statics;

    /// <summary>
    /// Points the remote switches at this machine.
    /// </summary>
    class RedSystem : BelviNia.RedSystemController
    {
        public static void PointAt(string url) { MainUrl = url; }
    }

    /// <summary>
    /// A launch; clearPrefs false keeps what earlier launches saved. The remote switches ask the
    /// given server, else a closed port on this machine.
    /// </summary>
    public static void Launch(bool clearPrefs = true, string redSystemUrl = "http://127.0.0.1:1/?appId={0}&appVersion={1}")
    {
        Engine.Reset();
        if (clearPrefs)
            PlayerPrefs.DeleteAll();
        if (statics == null)
            statics = typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var pair in statics)
        {
            pair.Key.SetValue(null, pair.Value);
            (pair.Value as IList)?.Clear();
            (pair.Value as IDictionary)?.Clear();
        }
        RedSystem.PointAt(redSystemUrl);
        TJSDKBase.Instance.paid = false;
        TJSDKBase.Instance.videoWatched = true;
        UnityEngine.Random.InitState(1);
        Scene.Load();
        Engine.Step();
    }

    /// <summary>
    /// What the game logs while the action runs.
    /// </summary>
    public static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    public static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    public static T Screen<T>(SceneManager.SceneName name) where T : SceneCtrl
    {
        return (T)SceneManager.instance.Scenes[(int)name];
    }

    /// <summary>
    /// From the title into a running round, past the how-to-play screen of the first games.
    /// </summary>
    public static void StartRound()
    {
        Screen<TitleScene>(SceneManager.SceneName.Title).ChangeToGame();
        Engine.Step();
        if (SceneManager.CurrentScene == SceneManager.SceneName.Explanation)
            Screen<ExplanationScene>(SceneManager.SceneName.Explanation).Close();
        Engine.Run(0.5f);
    }

    /// <summary>
    /// An enemy of the stage in play hits the balloon.
    /// </summary>
    public static void HitBalloon()
    {
        var enemy = UnityEngine.Object.FindObjectsOfType<Enemy>().First();
        Engine.Contact(Balloon.instance.GetComponent<PolygonCollider2D>(), enemy.GetComponent<Collider2D>());
    }
}
