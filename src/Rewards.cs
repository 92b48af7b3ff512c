using System.Collections.Generic;

/// <summary>
/// The player's saved rewards.
/// </summary>
public class Rewards
{
    public List<RewardData> RewardList { get; set; }
}
