using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnPoint : MonoBehaviour
{

    public event ZombieSpawned zombieSpawned;
    public bool canSpawn = true;
    public Queue zombieQueue = new Queue();
    public float spawnDelay = 1.0f;
    Vector3 screenPoint;
    bool forceSpawn;
    BaseZombie zombieTransformHolder;
    void Start()
    {
        
    }

	/// <summary>
	/// The queue is emptied on both enable and disable, so queued zombies never carry over a
	/// toggle; they are let go (isQueued false), so a block can queue them again.
	/// </summary>
	void OnEnable()
	{
		foreach (BaseZombie zombie in zombieQueue)
		{
			zombie.isQueued = false;
		}
		zombieQueue.Clear();
        StartCoroutine("Spawner");
	}

	void OnDisable()
	{
		foreach (BaseZombie zombie in zombieQueue)
		{
			zombie.isQueued = false;
		}
		zombieQueue.Clear();
        StopCoroutine("Spawner");
	}
    public void ToggleSpawning(bool toggle, bool forced)
    {
        // Forcing spawning while it is off hands every queued zombie back to the current block.
        if(!canSpawn && forced)
        {
            ClearQueue();
        }
        canSpawn = toggle;
        forceSpawn = forced;
    }

    /// <summary>
    /// isQueued guards against enqueuing the same zombie twice; its components stay disabled until
    /// it is released.
    /// </summary>
    public void PushZombie(BaseZombie enemy)
    {
        if(!enemy.isQueued)
        {
            enemy.ToggleComponents(false);
            enemy.isQueued = true;
            zombieQueue.Enqueue(enemy);
        }
    }

    public void ClearQueue()
    {
        while(zombieQueue.Count > 0)
        {
            zombieTransformHolder = zombieQueue.Dequeue() as BaseZombie;
            if(zombieTransformHolder == null)
            {
                continue;
            }
            zombieTransformHolder.isQueued = false;
            CityManager.Instance.currentBlock.RespawnZombie(zombieTransformHolder);
        }
        zombieQueue.Clear();
    }

    /// <summary>
    /// Releases at most one zombie per run, then waits spawnDelay and starts itself again by name,
    /// so it keeps looping while enabled and OnDisable's StopCoroutine ends it.
    /// </summary>
    IEnumerator Spawner()
    {

        if(zombieQueue.Count > 0 && canSpawn )
        {
            zombieTransformHolder = zombieQueue.Dequeue() as BaseZombie;

            if(zombieTransformHolder == null)
            {
				yield return null;
				StartCoroutine("Spawner");
				yield break;
            }

            // The zombie is moved to this point before its components are re-enabled.
            zombieTransformHolder.transform.position = transform.position;
            zombieTransformHolder.isQueued = false;

            zombieTransformHolder.ToggleComponents(true);
            
            if (zombieSpawned != null)
            {
                zombieSpawned();
            }
        }

        yield return Yielders.Get(spawnDelay);
        StartCoroutine("Spawner");

    }


}
