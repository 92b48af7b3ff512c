/*
 * Runs an open-ended survival mode. PreInitialization starts a clock and a coroutine that sends
 * every zombie at the player every 15 seconds. Each 30 seconds the difficulty level rises, and
 * AdjustDifficulty shortens spawn delays on all blocks, strengthens current zombies, pays a
 * growing coin reward, raises the loot chance and shows a notice. DeInitialize stops the swarm and
 * restores the tuning fields.
 */
using UnityEngine;
using System.Collections;

public class EndlessMission : BaseMission {
    private float timer;
    bool startEndless;
    int goldReward;
    float difficultyMarkintervals = 30f;
    float difficultyLevel = 1;
    float difficultyMax = 10;
    float lootChanceIntervals = 3;
    float swarmIntervals = 15;
    int goldRewardInterval = 25;
    float defaultSpawnDelay = 1;

    void Awake()
    {
        missionName = "Rampage";
        eventPointName = "RampagePoints";
        showIndicator = false;
    }

    void Start()
    {

    }

    void Update()
    {
        if (startEndless)
        {
            timer += Time.deltaTime;
            missionSign.SetLabel(missionSign.trueLabel + " (" + timer + ")", true,false);
            // Level n rises at 30·n seconds: to 2 at 30 s, to 3 at 60 s, and up to 10 at 270 s. At
            // 300 s, level 10 meets the maximum and the clock stops.
            if(timer >= difficultyMarkintervals * difficultyLevel)
            {
                if(difficultyLevel >= difficultyMax)
                {
                    startEndless = false;
                    Debug.Log("Max level reached");
                    return;
                }
                difficultyLevel++;
                AdjustDifficulty();
            }
        }
    }

    public override void PreInitialization()
    {
        StartEndlessMission();
    }

    public override void ResetMissionState()
    {
        base.ResetMissionState();
        startEndless = false;
        difficultyLevel = 1;
        timer = 0;
    }

    void StartEndlessMission()
    {
        startEndless = true;
        StartCoroutine("SwarmZombies");

        GameManager.Instance.StopPathDrawing();
    }

    IEnumerator SwarmZombies()
    {
        foreach (BaseZombie baseZombie in EnemyManager.Instance.AllZombies)
        {
            if (baseZombie.AI != null)
                baseZombie.AI.TargetPlayer(true, null);
        }

        yield return Yielders.Get(swarmIntervals);

        // The coroutine restarts itself by name so that DeInitialize can stop it with
        // StopCoroutine by the same name.
        StartCoroutine("SwarmZombies");
    }

    void AdjustDifficulty()
    {

        Debug.Log("Difficulty level increased to: " + difficultyLevel + "/" + difficultyMax);

        foreach (CityBlock c in CityManager.Instance.blockList)
        {
            c.ToggleSpawningAtBlock(true, true);
            // The delay is 1 × (1 − level / 10), so level 2 gives 0.8 and level 10 gives 0.
            c.AdjustSpawnDelay(defaultSpawnDelay * ((defaultSpawnDelay -(difficultyLevel / difficultyMax))));
            
        }
        foreach(BaseZombie z in EnemyManager.Instance.AllZombies)
        {
            z.IncreaseStats(0.3f);
        }

        Debug.Log("Spawn delay decreased to: " + defaultSpawnDelay * ((defaultSpawnDelay - (difficultyLevel / difficultyMax))));

        // The payout grows by the step each level: with a step of 25 the payouts are 25, 50, 75
        // and so on.
        goldReward = goldReward + goldRewardInterval;
        LootManager.Instance.AddCoins(goldReward);

        LootManager.Instance.lootChance += lootChanceIntervals;

        Debug.Log("Loot now at:" + LootManager.Instance.lootChance);

        StartCoroutine(NotifyPlayer());
    }

    IEnumerator NotifyPlayer()
    {
       static_audiomanager.getInstance.PlaySound("AudioSFX/info_slide", transform);
        OnScreenManager.instance.SetInfoIconSmall("ZOMBIES INCOMING", "Rampage", true, 0.5f, goldReward.ToString() +" gold rewarded");

        yield return Yielders.Get(0.5f);

        static_audiomanager.getInstance.PlaySound("AudioSFX/info_heavy", transform);

        yield return Yielders.Get(2f);

        OnScreenManager.instance.SetInfoIconSmall(string.Empty, string.Empty, false, 1, string.Empty);
    }

    public override void DeInitialize()
    {
        base.DeInitialize();
        StopCoroutine("SwarmZombies");
        timer = 0;
        startEndless = false;
        difficultyMarkintervals = 30f;
    difficultyLevel = 1;
    difficultyMax = 10;
        lootChanceIntervals = 3;
        swarmIntervals = 15;
       goldReward = 0;
    // Sets the step to 50, so a later run pays 50, 100, 150 and so on.
    goldRewardInterval = 50;
    defaultSpawnDelay = 1;

    startEndless = false;

}

}
