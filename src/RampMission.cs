/*
 * A ramp challenge: a live player touching this mission's trigger completes it. Crossing the
 * linked RampChecker fails it after one second unless completion came first. isAccomplished guards
 * both paths, so only one outcome is reported per enable.
 */
using UnityEngine;
using System.Collections;

public class RampMission : BasePickup
{
    bool isAccomplished;
    public RampChecker rampChecker;
    void Awake()
    {
        stayDurComplete = 0.05f;
        eventPointName = "RampPoints";
        // Assigned rather than added, so the checker reports only to this mission.
        rampChecker.Crossed = OnCross;
    }

    protected override void OnEnable()
    {
        isAccomplished = false;
        base.OnEnable();
    }

    protected override void OnTriggerEnter(Collider col)
    {
        if (isAccomplished)
            return;

        if(VehicleHealth.Instance.isAlive && col.tag == "Player")
        {
            GameEventManager.Instance.MissionCompleted(missionData);
            UpdateProgress(1,1);
            isAccomplished = true;
        }
    }

    void OnCross()
    {
        StartCoroutine(DelayedFail(1));
    }

    IEnumerator DelayedFail(float delay)
    {
        yield return Yielders.Get(delay);

        if(!isAccomplished)
        {
            OnFinish(false);
            GameManager.Instance.AdvanceObjectives(missionData);
            GameEventManager.Instance.MissionFailed("Mission Failed");
        }

        isAccomplished = true;

    }
}
