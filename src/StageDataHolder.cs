using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the chosen stage from the stage map into the Game scene. Kept across scene loads.
/// </summary>
public class StageDataHolder : MonoBehaviour
{
    public static StageDataHolder Instance = null;

    public StageData StageData;
    public List<MissionsData> Missions;
    public List<ZombieData> Zombies;
    // Rewards of the missions completed in this stage, paid on the results panel.
    public int totalReward;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Each stage, a retry too, starts without the rewards of the last one.
    private void OnLevelWasLoaded(int level)
    {
        totalReward = 0;
    }

    public void SetDatas(StageData stageData, List<MissionsData> missions, List<ZombieData> zombies)
    {
        StageData = stageData;
        Missions = missions;
        Zombies = zombies;
        totalReward = 0;
    }

    /// <summary>
    /// Saves the stage as completed with one star per finished mission, keeping a better earlier
    /// count.
    /// </summary>
    public void StageCompleted()
    {
        Dictionary<string, StageProgressData> progress = PlayerPrefsManager.Instance.PlayerData.StageProgress.Progress;
        int stars = UIManager.Instance.FinishedMissions.Count;
        if (progress.ContainsKey(StageData.Name) && progress[StageData.Name].StarCount > stars)
        {
            stars = progress[StageData.Name].StarCount;
        }
        progress[StageData.Name] = new StageProgressData { Name = StageData.Name, IsCompleted = true, StarCount = stars };
    }
}
