using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the stage's zombies, queues them at the spawn points of the player's block and handles
/// their damage and death: kill count, score, loot and respawn.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance { get; private set; }

    [SerializeField] private BaseZombie zombiePrefab;
    [SerializeField] private int killScore = 100;
    [SerializeField] private int lootCoins = 5;

    public List<BaseZombie> AllZombies = new List<BaseZombie>();
    public CityBlock currentCityBlock;
    public int killCounter;

    void Awake()
    {
        Instance = this;
        NotificationCenter.DefaultCenter().AddObserver(this, "MoveZombies");
    }

    /// <summary>
    /// Makes count zombies, taking the kinds in turn, and queues them at the current block.
    /// </summary>
    public void Initialize(int count, List<ZombieData> zombies)
    {
        for (int i = 0; i < count; i++)
        {
            BaseZombie zombie = Instantiate(zombiePrefab);
            zombie.SetStats(zombies[i % zombies.Count]);
            AllZombies.Add(zombie);
            CityManager.Instance.currentBlock.RespawnZombie(zombie);
        }
    }

    /// <summary>
    /// Only living zombies take damage. A kill counts, queues the zombie again at the player's
    /// block, scores times the multiplier and drops coins at the loot chance (percent).
    /// </summary>
    public void HitZombie(GameObject enemy, float damage, DamageType type)
    {
        BaseZombie zombie = enemy.GetComponent<BaseZombie>();
        if (zombie.AI.lifeState != BreadcrumbAi.Ai.LIFE_STATE.IsAlive)
            return;
        // The kill scores before TakeDamage raises onEnemyKilled, which can end the stage.
        if (damage >= zombie.health)
            UIManager.Instance.UpdateScore(killScore * UIManager.Instance.scoreMultiplier);
        if (!zombie.TakeDamage(damage))
            return;

        killCounter++;
        currentCityBlock.RespawnZombie(zombie);
        if (Random.Range(0f, 100f) < LootManager.Instance.lootChance)
            LootManager.Instance.AddCoins(lootCoins);
    }

    public void KillAllZombies()
    {
        foreach (BaseZombie zombie in AllZombies)
        {
            if (zombie.gameObject.activeSelf)
                HitZombie(zombie.gameObject, zombie.health, DamageType.Suicide);
        }
    }

    /// <summary>
    /// Posted by the block the player enters: the zombies out in the city are queued at its spawn
    /// points (queued ones stay where they are).
    /// </summary>
    void MoveZombies(Notification notification)
    {
        foreach (BaseZombie zombie in AllZombies)
        {
            (notification.sender as CityBlock).RespawnZombie(zombie);
        }
    }
}
