/*
 * Counts zombie kills toward RequiredKills from the mission data, starting when the player enters
 * the trigger or reaches the mission area, and finishes with success at the target. "Main"
 * missions also take over the objective sign, turn off navigation and path finding, and send all
 * zombies at the player every 10 seconds. OnFinish reports the result, deactivates the object, and
 * through DeInitialize detaches the kill handlers and stops the swarm.
 */
using UnityEngine;
using System.Collections;

public class RampageMission : BaseMission
{
    private const int minKillCount = 2;
    private const int maxKillCount = 10;

    private const int killCountMultiplier = 10;
    private const float timeCountMultiplier = 8;

    [SerializeField]
    private SpriteRenderer sprite;

    private float killCountTarget;
    private float timeLimit;
    private float ticker;
    private bool hasStarted;

    public float currentKills;


    private void OnEnable()
    {
        // Only a "Main" mission keeps missionSign here; others need it assigned again before
        // InitializeRampageMission writes the label.
        if (missionData != null && missionData.Category != "Main")
            missionSign = null;
        missionName = "Rampage";
        eventPointName = "RampagePoints";

        showIndicator = false;

        hasStarted = false;

        missionCompleted = false;

        Reset();
    }

    void OnTriggerEnter(Collider col)
    {
        if (!VehicleHealth.Instance.isAlive)
            return;

        if (col.CompareTag("Player") && !hasStarted)
        {
            InitializeRampageMission();
        }
    }

    void Reset()
    {
        killCountTarget = 0;
        currentKills = 0;
        ticker = 0;
        sprite.color = Color.red;
        hasStarted = false;
        missionCompleted = false;
    }

    public override void ResetMissionState()
    {
        base.ResetMissionState();
        Reset();
    }


    void InitializeRampageMission()
    {
        // The hasStarted check makes calls from both the trigger and the mission-area callback
        // start the mission only once.
        if (!hasStarted)
        {
            hasStarted = true;
            currentKills = 0;
            killCountTarget = missionData.RequiredKills;

            foreach (BaseZombie baseZombie in EnemyManager.Instance.AllZombies)
            {
                // Removing first keeps one handler per zombie. Only zombies already in AllZombies
                // at this point are counted.
                baseZombie.onEnemyKilled -= OnEnemyKill;
                baseZombie.onEnemyKilled += OnEnemyKill;

                if (missionData.Category == "Main")
                    if (baseZombie.AI != null)
                        baseZombie.AI.TargetPlayer(true, null);

            }

            if (missionData.Category == "Main")
            {
                missionSign = GameManager.Instance.AddObjectives(missionData);
                MissionNavigator.Instance.forceOff = true;

                MissionDisplayManager.instance.ShowMainMission();

                CityManager.Instance.currentBlock.TogglePathFinder(false);

                CarManager.Instance.ResetPathLines();

                // Started by name so that DeInitialize can stop it by the same name.
                StartCoroutine("SwarmZombies");
            }

            missionSign.SetLabel("Kill Zombies: (" + currentKills.ToString() + "/" + killCountTarget.ToString() + ") ", false, false);
        }
    }

    IEnumerator SwarmZombies()
    {
        foreach (BaseZombie baseZombie in EnemyManager.Instance.AllZombies)
        {
            if (baseZombie.AI != null)
                baseZombie.AI.TargetPlayer(true, null);
        }

        yield return Yielders.Get(10f);

        StartCoroutine("SwarmZombies");
    }

    public override void OnPlayerAtMissionArea()
    {
        base.OnPlayerAtMissionArea();
        if (!hasStarted)
        {
            InitializeRampageMission();
        }

        // A "Main" mission hides the path while the player is inside the area; leaving redraws it
        // with no target.
        if (missionData.Category == "Main")
        {
            GameManager.Instance.StopPathDrawing();
        }
    }

    public override void OnPlayerLeftMissionArea()
    {
        base.OnPlayerLeftMissionArea();

        if (missionData.Category == "Main")
        {
            GameManager.Instance.InitializePathDrawer(null);
        }
    }

    void FadeOutSprite()
    {
        Color _sprite = sprite.color;
        // Each call moves alpha a deltaTime fraction of the way to zero: at alpha 1 and a
        // 0.02-second frame it becomes 0.98.
        _sprite.a = Mathf.Lerp(_sprite.a, 0, Time.deltaTime);
        sprite.color = _sprite;
    }

    protected override void OnFinish(bool success)
    {
        if (success)
        {
            GameEventManager.Instance.MissionCompleted(missionData);
            
        }

        base.OnFinish(success);

        // Reset clears hasStarted and the counters, so a later enable or area visit can start a
        // new run.
        Reset();

        if (success)
        {
            missionCompleted = true;

        }
        else
        {
            GameManager.Instance.AdvanceObjectives(missionData);
            GameEventManager.Instance.MissionFailed("Mission Failed");
        }

        if (OnFinished != null)
            OnFinished(success);

        HideProgressBar();
        // Deactivating the object stops its coroutines and trigger calls; DeInitialize then
        // removes the kill handler from every zombie.
        gameObject.SetActive(false);
        DeInitialize();

        if (showIndicator)
            uiIndicator.Show(false);
    }

    void OnEnemyKill(GameObject go)
    {
        currentKills++;
        missionSign.SetLabel("Kill Zombies:(" + currentKills.ToString() + "/" + killCountTarget.ToString() + ") ",false,false);

        // With RequiredKills of 5, the label reads "(4/5)" after four kills, and the fifth kill
        // calls OnFinish(true).
        if (currentKills >= killCountTarget)
        {
            OnFinish(true);
        }
    }

    public override void DeInitialize()
    {
        base.DeInitialize();
        StopCoroutine("SwarmZombies");

        foreach (BaseZombie baseZombie in EnemyManager.Instance.AllZombies)
        {
            baseZombie.onEnemyKilled -= OnEnemyKill;

           
        }
    }
}
