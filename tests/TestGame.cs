using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game for one test as the host does: a fresh engine, fresh saved progress, the host's
/// scenes, then the named scene. Standard output is captured so a script error fails the test.
/// </summary>
public static class TestGame
{
    static StringWriter output;

    public static void Start(string scene = null)
    {
        string prefs = Path.Combine(Path.GetTempPath(), $"zc-test-prefs-{Environment.ProcessId}.json");
        File.Delete(prefs);
        Engine.Reset(prefs);
        ClearStatics();
        Time.timeScale = 1f;
        output = new StringWriter();
        Console.SetOut(output);
        Scenes.Register();
        if (scene != null)
        {
            Engine.LoadScene(scene);
        }
    }

    /// <summary>
    /// The game's singletons and pool flags outlive Engine.Reset; a new run starts without them.
    /// </summary>
    static void ClearStatics()
    {
        foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == t) f.SetValue(null, null);
                else if (f.Name == "hasInstance") f.SetValue(null, false);
            }
        }
    }

    /// <summary>
    /// As the map's Ride does: after boot, the stage of Resources/Stages (changed by edit) with its
    /// missions and zombies handed to StageDataHolder, then the Game scene.
    /// </summary>
    public static void Ride(int stage = 0, Action<StageData> edit = null)
    {
        Start("Loader");
        Run(15f);
        StageData data = JsonMapper.ToObject<StageData>(JsonMapper.ToObject(((TextAsset)Resources.Load("Stages")).text)[stage].ToJson());
        edit?.Invoke(data);
        var zombies = data.Zombies.Select(z => new ZombieData { ZombieName = z.Key, Health = z.Value.Health, Speed = z.Value.Speed, SpawnRate = z.Value.SpawnRate }).ToList();
        StageDataHolder.Instance.SetDatas(data, data.Missions.Values.ToList(), zombies);
        Engine.LoadScene("Game");
    }

    public static void Run(float seconds) => Engine.Run(seconds);

    public static string Output => output.ToString();

    /// <summary>
    /// Fails when a script threw or logged an error since Start.
    /// </summary>
    public static void AssertNoErrors()
    {
        string[] errors = Output.Split('\n').Where(l => l.StartsWith("Error:")).ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors.Take(5)));
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
