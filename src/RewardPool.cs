using UnityEngine.UI;

/// <summary>
/// Pool of reward item images for the reward panel; Loader fills it across frames.
/// </summary>
public class RewardPool : AbstractPool<Image>
{
}
