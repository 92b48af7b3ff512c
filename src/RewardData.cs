/// <summary>
/// Describes a reward by name, unlockable category, sprite name and an isNew flag.
/// </summary>
public class RewardData
{
    public RewardData() { }

    public string Name { get; set; }
    public UnlockablesType UnlockablesType { get; set; }
    public string SpriteName { get; set; }
    public bool isNew { get; set; }
}
