using UnityEngine;

/// <summary>
/// The on-camera canvas: the reward panel and the pool of reward items it shows.
/// </summary>
public class CameraCanvas : MonoBehaviour
{
    public RewardPanel rewardPanel;
    public RewardPool rewardPool;
}
