using System;
using UnityEngine;

/// <summary>
/// Stage events: the car starting and ending, and missions completed or failed.
/// </summary>
public class GameEventManager : MonoBehaviour
{
    private static GameEventManager _instance;

    public static GameEventManager Instance
    {
        get { return _instance; }
    }

    // Raised by the car when it starts and when it is done; the car HUD shows and hides with them.
    public Action OnCarStart;
    public Action OnCarEnd;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Lists the mission as finished for the results, adds its reward, and ends the stage as a
    /// success once the main mission is done.
    /// </summary>
    public void MissionCompleted(MissionsData mission)
    {
        UIManager.Instance.FinishedMissions.Add(mission.Description[0]);

        if (StageDataHolder.Instance != null)
            StageDataHolder.Instance.totalReward += mission.Reward;

        if (mission.Category == "Main")
            GameManager.Instance.StageFinished();
    }

    /// <summary>
    /// Shows the text over the car.
    /// </summary>
    public void MissionFailed(string text)
    {
        WorldUI.instance.ShowTextString(text, VehicleHealth.Instance.transform.position);
    }
}
