/*
 * Runs a stay-in-zone pickup. A live player entering the trigger starts a timer that fills the
 * progress bar, and leaving clears both the timer and the bar. A successful finish calls whatever
 * subclasses attached to OnEnd.
 */
using UnityEngine;
using System;

public class BasePickup : BaseMission
{
    protected bool beginCountdown;
    protected float stayDuration;
    protected Action OnEnd;
    /// <summary>
    /// Seconds the player must stay to fill the bar. Update reports stayDuration / stayDurComplete,
    /// so with 4.5 a stay of 2.25 seconds shows as 0.5.
    /// </summary>
    protected float stayDurComplete = 4.5f;

    public BasePickup()
    {
        missionName = "Coins";
        missionTitle = "Basic Pickup";

        if (eventPointName == string.Empty || eventPointName == null)
        {
            eventPointName = "PickupPoints";
        }

        // Reset is tied to the mission's finish event so that a finish with success also invokes
        // OnEnd.
        OnFinished += Reset;
    }

    protected virtual void OnTriggerEnter(Collider col)
    {
        if (VehicleHealth.Instance.isAlive && col.tag == "Player")
        {
            beginCountdown = true;
            ShowProgressBar(missionTitle, "Stop Here");
        }
    }

    protected virtual void OnTriggerExit(Collider col)
    {
        if (VehicleHealth.Instance.isAlive && col.tag == "Player")
        {
            // Passing false resets the countdown without invoking OnEnd.
            Reset(false);
            ResetBar();
            HideProgressBar();
        }
    }

    protected virtual void Update()
    {
        if (beginCountdown)
        {
            stayDuration += Time.deltaTime;
            UpdateProgress(stayDuration / stayDurComplete, 1);
        }
    }

    protected virtual void Reset(bool success)
    {
        UpdateProgress(0, 1);
        stayDuration = 0;
        beginCountdown = false;

        if (success && OnEnd != null)
            OnEnd();
    }
}
