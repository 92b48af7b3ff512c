using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MissionTests
{
    readonly ITestOutputHelper log;
    public MissionTests(ITestOutputHelper log) { this.log = log; }

    static void Play(int stage)
    {
        TestGame.Start("Loader");
        TestGame.Run(15f);
        StageData data = JsonMapper.ToObject<StageData>(JsonMapper.ToObject(((TextAsset)Resources.Load("Stages")).text)[stage].ToJson());
        var zombies = data.Zombies.Select(z => new ZombieData { ZombieName = z.Key, ID = "1", Health = z.Value.Health, Speed = z.Value.Speed, SpawnRate = z.Value.SpawnRate }).ToList();
        StageDataHolder.Instance.SetDatas(data, data.Missions.Values.ToList(), zombies);
        Engine.LoadScene("Game");
        TestGame.Run(3f);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void Explore(int stage)
    {
        Play(stage);
        log.WriteLine(Actions.Screen());
        log.WriteLine(string.Join("\n", TestGame.Output.Split('\n').Where(l => l.StartsWith("Error")).Take(10)));
    }
}
