using System.Collections.Generic;

/// <summary>
/// One stage as read from JSON with LitJson. TimeLimit is in minutes; Missions and Zombies are
/// keyed by mission type and zombie name.
/// </summary>
public class StageData
{
    public StageData() { }

    public string Name { get; set; }
    public string StageType { get; set; }
    public float TimeLimit { get; set; }
    public int StageLength { get; set; }
    public string Weather { get; set; }
    public int ZombiesCount { get; set; }
    public bool IsCompleted { get; set; }
    public Dictionary<string, MissionsData> Missions { get; set; }
    public Dictionary<string, ZombieStats> Zombies { get; set; }
}
