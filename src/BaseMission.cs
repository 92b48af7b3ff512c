using System;
using UnityEngine;

/// <summary>
/// Base of every mission placed in the city: its data and HUD sign, its world label and progress
/// ring, and the hooks that the city and the GameManager call.
/// </summary>
public class BaseMission : MonoBehaviour
{
    public MissionsData missionData;
    public MissionSign missionSign;
    public WorldUIIndicator uiIndicator;
    public string missionName;
    public string missionTitle;
    public string eventPointName;
    public bool missionCompleted;
    public bool showIndicator = true;

    /// <summary>
    /// Told true on success and false on failure. A plain delegate, so subclasses may invoke it.
    /// </summary>
    public Action<bool> OnFinished;

    protected virtual void OnEnable()
    {
    }

    /// <summary>
    /// Runs at stage start on the main mission.
    /// </summary>
    public virtual void PreInitialization()
    {
    }

    /// <summary>
    /// The player entered the mission's block: unless turned off, the mission gets its world label.
    /// </summary>
    public virtual void OnPlayerAtMissionArea()
    {
        if (showIndicator && uiIndicator == null)
            DisplayWorldIndicator(missionData.MissionType, transform.position);
    }

    public virtual void OnPlayerLeftMissionArea()
    {
    }

    /// <summary>
    /// Runs when the mission goes back to its pool.
    /// </summary>
    public virtual void ResetMissionState()
    {
    }

    /// <summary>
    /// Runs when the stage stops all missions (airstrike).
    /// </summary>
    public virtual void DeInitialize()
    {
    }

    /// <summary>
    /// Clears the mission's world label, ring and HUD box, then tells OnFinished.
    /// </summary>
    protected virtual void OnFinish(bool success)
    {
        if (uiIndicator != null)
            uiIndicator.Show(false);
        ResetBar();
        HideProgressBar();

        if (OnFinished != null)
            OnFinished(success);
    }

    protected void DisplayWorldIndicator(string text, Vector3 position)
    {
        uiIndicator = WorldUI.instance.SetIndicator(text, position);
        uiIndicator.Show(true);
    }

    /// <summary>
    /// Shows the HUD box with the subtitle as its header and the title below it.
    /// </summary>
    protected void ShowProgressBar(string title, string subtitle)
    {
        OnScreenManager.instance.SetInfoIconSmall(subtitle, string.Empty, true, 0.5f, title);
    }

    protected void HideProgressBar()
    {
        OnScreenManager.instance.SetInfoIconSmall(string.Empty, string.Empty, false, 0.5f, string.Empty);
    }

    /// <summary>
    /// Fills the ring to progress / max; a full ring finishes the mission as a success.
    /// </summary>
    protected void UpdateProgress(float progress, float max)
    {
        UpdateProgressBar(progress / max);
        if (progress >= max)
            OnFinish(true);
    }

    /// <summary>
    /// Fills the progress ring over this mission from 0 to 1.
    /// </summary>
    protected void UpdateProgressBar(float t)
    {
        WorldUI.instance.SetProgress(t, transform);
    }

    protected void ResetBar()
    {
        WorldUI.instance.SetProgress(0, transform);
    }
}
