/*
 * Counts coins picked up after the player first reaches the mission area. It finishes with success
 * once the count reaches the target from mission data, or with failure when an optional time limit
 * runs out. Progress listens to LootManager's coinPickedUp event from the start until OnFinish.
 * OnFinish reports the result, hides the bar, deactivates the object and unsubscribes, and
 * OnEnable clears the counters for the next run.
 */
using UnityEngine;

public class CoinCollector : BaseMission
{
    bool hasStarted;
    int coinAccumulatedSinceStart;
    int coinTargetAmount;
    float timeLimit;
    float timeLeft;
    bool timerEnabled;

    void Init()
    {
        coinTargetAmount = missionData.RequiredKills; // coin amount in mission data
        timeLimit = missionData.TimeLimit;

        showIndicator = false;
       
   
    }

    void OnEnable()
    {
        
        Reset();
    }

    void OnDisable()
    {
        missionSign = null;
    }

    void Update()
    {
        if (timerEnabled)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
                OnFinish(false);
        }
    }

    public override void PreInitialization()
    {
        base.PreInitialization();
        GameManager.Instance.InitializePathDrawer(null);
    }

    public override void OnPlayerAtMissionArea()
    {
        base.OnPlayerAtMissionArea();

        // hasStarted keeps a second arrival from re-reading the data and restarting the count.
        if (!hasStarted)
        {
            Init();
            InitializeCoinPickup();
        }

    }

    void InitializeCoinPickup()
    {
        hasStarted = true;
        missionSign.SetLabel(missionSign.trueLabel + " (" + coinAccumulatedSinceStart.ToString() + "/" + coinTargetAmount.ToString() + ") ",false,false);
        // Removing before adding keeps a single subscription of Progress even if it was left
        // attached.
        LootManager.Instance.coinPickedUp -= Progress;
        LootManager.Instance.coinPickedUp += Progress;

        // A time limit of zero or less leaves the timer off, so only the coin target can end the
        // mission.
        if (timeLimit > 0)
        {
            timeLeft = timeLimit;
            timerEnabled = true;
        }
    }

    void Progress()
    {
        coinAccumulatedSinceStart += 1;

        // With a target of 5, the label reads "(3/5)" after three coins.
        missionSign.SetLabel(missionSign.trueLabel + " (" + coinAccumulatedSinceStart.ToString() + "/" + coinTargetAmount.ToString() + ") ",false,false);

        if (coinAccumulatedSinceStart >= coinTargetAmount)
            OnFinish(true);
    }

    void Reset()
    {
        coinAccumulatedSinceStart = 0;
        timerEnabled = false;
        missionCompleted = false;
        hasStarted = false;
    }

    protected override void OnFinish(bool success)
    {
        if (success)
            GameEventManager.Instance.MissionCompleted(missionData);

        base.OnFinish(success);

        if (success)
        {
            missionCompleted = true;
           
        }
        else {
            GameManager.Instance.AdvanceObjectives(missionData);

            GameEventManager.Instance.MissionFailed("Mission Failed");
        }

        if (OnFinished != null)
            OnFinished(success);

        HideProgressBar();
        // Deactivating the object stops Update, so a running timer cannot fire again after the
        // finish.
        gameObject.SetActive(false);

        LootManager.Instance.coinPickedUp -= Progress;
    }

}
