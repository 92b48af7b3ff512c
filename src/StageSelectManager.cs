using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Lays out the stages of Resources/Stages on the map area and opens the stage clicked: the player
/// walks there, the camera focuses and the popup gets the stage's data.
/// </summary>
public class StageSelectManager : MonoBehaviour
{
    public static StageSelectManager Instance = null;

    [SerializeField]
    private StageArea stageArea;

    // 0-based index of the stage the player stands at; -1 before any stage is completed.
    public int currentStage;

    private List<StageData> stages;

    private void Awake()
    {
        Instance = this;
        stages = JsonMapper.ToObject<List<StageData>>(((TextAsset)Resources.Load("Stages")).text);
    }

    /// <summary>
    /// The player starts at the last completed stage.
    /// </summary>
    private void Start()
    {
        Dictionary<string, StageProgressData> progress = PlayerPrefsManager.Instance.PlayerData.StageProgress.Progress;
        currentStage = -1;
        for (int i = 0; i < stages.Count; i++)
        {
            bool isCompleted = progress.ContainsKey(stages[i].Name) && progress[stages[i].Name].IsCompleted;
            if (isCompleted)
            {
                currentStage = i;
            }
            stageArea.InstantiateButton(i);
            // The first mission listed is the main one, and its type picks the figure.
            stageArea.SetIcons(GetMissions(stages[i])[0].MissionType, i, isCompleted);
        }
        stageArea.SetPlayerPosition(currentStage);
    }

    /// <summary>
    /// Takes "Stage N" (1-based); a number past the last stage opens the last one. A click while
    /// the player is walking waits for the walk to end.
    /// </summary>
    public void OnClickStage(string stageName)
    {
        StartCoroutine(ClickStage(stageName));
    }

    private IEnumerator ClickStage(string stageName)
    {
        while (stageArea.isPlayerMoving)
        {
            yield return null;
        }
        currentStage = Mathf.Clamp(Convert.ToInt32(stageName.Remove(0, 6)) - 1, 0, stages.Count - 1);
        StageData stage = stages[currentStage];

        List<ZombieData> zombies = new List<ZombieData>();
        foreach (var item in stage.Zombies)
        {
            ZombieData zombie = new ZombieData();
            zombie.ZombieName = item.Key;
            zombie.ID = (zombies.Count + 1).ToString();
            zombie.Health = item.Value.Health;
            zombie.Speed = item.Value.Speed;
            zombie.SpawnRate = item.Value.SpawnRate;
            zombies.Add(zombie);
        }
        StageSelectPopup.Instance.SetPopupData(stage, GetMissions(stage), zombies);
        // After SetPopupData, whose hiding of an open popup zooms out: the zoom in comes last.
        stageArea.OnClickStage("Stage " + (currentStage + 1));
    }

    private List<MissionsData> GetMissions(StageData stage)
    {
        return new List<MissionsData>(stage.Missions.Values);
    }
}
