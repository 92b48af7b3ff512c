using UnityEngine;

/// <summary>
/// Panel showing the rewards; its manager counts and refreshes them.
/// </summary>
public class RewardPanel : MonoBehaviour
{
    public RewardsManager _rewardManager;
}
