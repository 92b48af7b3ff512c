/*
 * Per-block controller on a center piece that forwards spawning, loot and mission requests to its
 * spawn points and its BlockMissionManager. Start subscribes to every spawn point's zombieSpawned
 * event. A limit set through SetSpawnLimit is counted in OnZombieSpawned until it forces all spawn
 * points off. Obstacle cars gathered by GetBlockElements are reset together by ResetObstacles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using CityObjects;

public class BlockSpawnerController : MonoBehaviour
{

    public delegate void Delegate();
    public Delegate OnPool;

    [SerializeField]private BlockMissionManager blockMissionManager;
    [SerializeField] private List<SpawnPoint> spawnPoints;
    [SerializeField] private List<ObstacleCar> obstacleCars;
    [SerializeField] private FindWP wayPointFinder;

    /// <summary>
    /// Set by CityBlock.FillSideBlocks and passed along when a mission event point is spawned.
    /// </summary>
    public CityBlock parentBlock;
    private int _limit = 0;
    private int _spawnCounter = 0;
    bool reachedLimit = false;
    bool limitedSpawning = false;

    public Transform player;

    // Joined on waking, so a block pooled again before its first frame still clears its loot.
    void Awake()
    {
        OnPool += blockMissionManager.OnPool;
    }

    // Use this for initialization
    public void Start()
    {
        foreach(SpawnPoint sp in spawnPoints)
        {
            sp.zombieSpawned += OnZombieSpawned;
        }
    }

    /// <summary>
    /// Adds a child named End node target under the end node at local offset (7.5, 0, 10). Each
    /// call creates a new object.
    /// </summary>
    public void SetWaypointNodes(GameObject _startNode, GameObject _endNode)
    {
        GameObject node = new GameObject();
        node.name = "End node target";
        node.transform.parent = _endNode.transform;
        node.transform.position = _endNode.transform.position;
        node.transform.localPosition = new Vector3(7.5f, 0f, 10f);
    }

    public void AddExitWayPoint(Transform exitWaypoint)
    {
    }

    public void ToggleWayPointFinder(bool toggle)
    {
    }

    public void SpawnEventPoint(MissionsData mission)
    {
        blockMissionManager.SpawnEventPoint(mission, parentBlock);
    }

    public void SpawnEventPoint(Transform t, string eventPointName)
    {
        blockMissionManager.SpawnEventPoint(t, eventPointName);
    }

    public void SpawnLootPattern()
    {
        // Clearing first keeps loot from a previous use of this block from piling up under the new
        // pattern.
        blockMissionManager.OnPool();
        blockMissionManager.SpawnCoinPattern();
        if (!GameManager.Instance.isTutorialStage)
        {
            blockMissionManager.SpawnWeapons();
        }
    }
    public Transform GetEventPoint()
    {
       return blockMissionManager.GetCurrentEvent();
    }

    public void SetSpawnLimit(int limit)
    {
        // A limit of zero or less is ignored and leaves any running limit untouched. A positive
        // limit restarts the count.
        if(limit > 0)
        {
            _limit = limit;
            _spawnCounter = 0;
            limitedSpawning = true;
        }   
    }

    public void RepositionZombie(BaseZombie t)
    {
        // Needs at least one spawn point. The zombie is pushed to one picked at random.
        int i = Random.Range(0, spawnPoints.Count);
        spawnPoints[i].PushZombie(t);
    }

    private void OnZombieSpawned()
    {
        if (limitedSpawning)
        {
            _spawnCounter++;
           
            // Example: with limit 3, the third spawn ends the limited mode and forces every spawn
            // point off.
            if (_spawnCounter >= _limit)
            {
                limitedSpawning = false;
                ToggleSpawning(false,true);
                return;
            }
        }
    }

    public void GetBlockElements()
    {
        ObstacleCar[] carObstacles = GetComponentsInChildren<ObstacleCar>(true);
        foreach (ObstacleCar oc in carObstacles)
        {
            // Appends without clearing, so a second call adds the same cars again.
            obstacleCars.Add(oc);
        }
    }

    public void AdjustSpawnDelay(float spawnDelay)
    {
        foreach (SpawnPoint sp in spawnPoints)
        {
            sp.spawnDelay = spawnDelay;
        }
    }

    public void ToggleSpawning(bool toggle, bool forced)
    {
        foreach(SpawnPoint sp in spawnPoints)
        {
            // Every spawn point receives the same toggle and forced flags.
            sp.ToggleSpawning(toggle, forced);
        }
    }

    public void ClearZombieSpawnQueue()
    {
        foreach (SpawnPoint sp in spawnPoints) {
            sp.ClearQueue();
        }
    }

    public void ResetObstacles()
    {
        foreach(ObstacleCar oc in obstacleCars)
        {
            oc.ResetState();
        }
    }
}
