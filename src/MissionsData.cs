/// <summary>
/// One mission of a stage as read from the stage data. Description[0] is the text shown for it,
/// RequiredKills is its kill or coin target and TimeLimit is in seconds (0 means no timer).
/// </summary>
public class MissionsData
{
    public MissionsData() { }

    public string MissionType { get; set; }
    public string Category { get; set; }
    public string[] Description { get; set; }
    public int RequiredKills { get; set; }
    public int Reward { get; set; }
    public float TimeLimit { get; set; }
}
