using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the rewards waiting to be opened and keeps the saved reward list to the locked ones.
/// The latest one to wake is the instance.
/// </summary>
public class RewardsManager : MonoBehaviour
{
    public static RewardsManager Instance = null;

    [SerializeField]
    private Text countText;

    private int rewardCount;

    public int RewardCount
    {
        get { return rewardCount; }
        set
        {
            rewardCount = value;
            countText.text = value.ToString();
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Drops the rewards that have been unlocked since, so only locked ones can still be won.
    /// </summary>
    public void SetNewLockedRewards()
    {
        PlayerPrefsManager.Instance.Rewards.RewardList.RemoveAll(r => LockManager.IsUnlocked(r.Name, r.UnlockablesType));
    }
}
