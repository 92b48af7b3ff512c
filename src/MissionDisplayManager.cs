using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the MissionDisplay with the stage's missions. Built by the GameManager; the last one
/// built is the static instance.
/// </summary>
public class MissionDisplayManager
{
    public static MissionDisplayManager instance;

    private MissionDisplay display;
    private Dictionary<MissionsData, MissionSign> subSigns = new Dictionary<MissionsData, MissionSign>();

    public MissionDisplayManager(MissionDisplay display)
    {
        this.display = display;
        instance = this;
    }

    /// <summary>
    /// Labels the main sign with the mission; it shows on ShowMainMission.
    /// </summary>
    public MissionSign AddMainMission(MissionsData mission)
    {
        return SetSign(display.mainSign, mission);
    }

    public MissionSign AddSubMission(MissionsData mission)
    {
        GameObject go = Object.Instantiate(display.subSignPrefab);
        go.transform.SetParent(display.transform);
        go.SetActive(true);
        subSigns[mission] = SetSign(go.GetComponent<MissionSign>(), mission);
        return subSigns[mission];
    }

    /// <summary>
    /// The sign is only hidden, so the mission can still set its label.
    /// </summary>
    public void RemoveSubMission(MissionsData mission)
    {
        subSigns[mission].gameObject.SetActive(false);
        subSigns.Remove(mission);
    }

    public void ShowMainMission()
    {
        display.mainSign.gameObject.SetActive(true);
    }

    public void RemoveMainMission()
    {
        display.mainSign.gameObject.SetActive(false);
    }

    private MissionSign SetSign(MissionSign sign, MissionsData mission)
    {
        sign.trueLabel = mission.Description[0];
        sign.SetLabel(sign.trueLabel, false, false);
        return sign;
    }
}
