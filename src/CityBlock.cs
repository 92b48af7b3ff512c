/*
 * A city tile that keeps its exits by side, its entrance side and the child blocks built from it,
 * and that drives its per-block spawner. BlockFactory fills its sides and sets exitDirections,
 * then calls Initialize, which creates children through CityManager, opens the exits with their
 * waypoints and places loot. Player trigger entry and exit raise the block's events and record the
 * current block for EnemyManager. Parent and child stay linked through onBlockRemoved: resetting a
 * child makes the parent close its side toward it, and resetting the parent makes each child reset
 * its entrance side. BlockFactory.RemoveBlock calls ResetBlock before returning the block to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using CityObjects;

public class CityBlock : MonoBehaviour, System.IComparable<CityBlock>
{
    private const string wayPointName = "ExitWaypoint";

    /// <summary>
    /// Raised by ResetBlock. The parent block listens to it through ChildPooled.
    /// </summary>
    public OnBlockRemoved onBlockRemoved;
    /// <summary>
    /// Maps each open exit side to the intersection index opened on that side.
    /// BlockFactory.SetBlockExits fills it before Initialize, and ResetBlock clears it.
    /// </summary>
    public Dictionary<ExitDirection, int> exitDirections = new Dictionary<ExitDirection, int>();
    public List<CityBlock> childBlocks = new List<CityBlock>();
    public string blockName;
    public int exitCount;
    public int poolPriority = 0;
    /// <summary>
    /// Mirrored as 7 - entranceIndex whenever the entrance side is opened, closed or looked up; for
    /// example 2 becomes 5.
    /// </summary>
    public int entranceIndex;
    public ExitDirection entranceDirection = ExitDirection.North;
    public Vector3 blockSize;
    public bool hasCreatedNextBlock = false;
    public bool isBaseBlock = false;
    public bool isMissionBlock = false;
    public bool hasTraversed = false;
    /// <summary>
    /// Guards OnTriggerExit so exit events follow only a recorded entry.
    /// </summary>
    bool hasEntered = false;
    public CityBlock parentBlock;
    public ExitDirection[] blockedExits;

    public CenterBlockController centerBlock;
    public BlockExitController northExit;
    public BlockExitController southExit;
    public BlockExitController westExit;
    public BlockExitController eastExit;

    public event PlayerEnteredBlock playerEnteredBlock;
    public event PlayerExitedBlock playerExitedBlock;
    public event PlayerEnteredMissionBlock playerEnteredMissionBlock;
    public event PlayerExitedMissionBlock playerExitedMissionBlock;

    public BaseMission blockMission;
    public Transform[] buildingSlots;

    Vector3 defaultExitWayPointPosition = new Vector3(10, 0, -10);
    Transform player;

    public Transform minimapCameraHolder;
    [SerializeField]
    private BlockSpawnerController spawnerController;

    ParticleSystem[] allParticles;
    Rigidbody[] allPhysics;

    void Start()
    {
        allParticles = transform.GetComponentsInChildren<ParticleSystem>();
        allPhysics = transform.GetComponentsInChildren<Rigidbody>();
    }
    /// <summary>
    /// Runs after SetBlockExits has filled exitDirections, which SetExitPoints then opens.
    /// blockSize is taken from the collider's world bounds.
    /// </summary>
    public void Initialize()
    {
        blockSize = GetComponent<Collider>().bounds.size;
        CityManager.Instance.CreateChildBlocks(this);
        SetExitPoints();
        PlaceLootPattern();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            player = other.transform;
            spawnerController.player = player;
            EnemyManager.Instance.currentCityBlock = this;
            hasEntered = true;
            if (playerEnteredBlock != null)
            {
                playerEnteredBlock(this);
            }
            // A base block skips the MoveZombies notification. It stops being a base block on its
            // first exit, so later entries post it.
            if (!isBaseBlock)
            {
                NotificationCenter.DefaultCenter().PostNotification(this,"MoveZombies");
            }
            if (isMissionBlock && playerEnteredMissionBlock != null)
            {
                playerEnteredMissionBlock(this);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && hasEntered)
        {
            hasEntered = false;
            // Pending spawns are dropped once the player leaves.
            spawnerController.ClearZombieSpawnQueue();

            if (isBaseBlock)
            {
                isBaseBlock = false;
            }

            if (playerExitedBlock != null)
            {
                playerExitedBlock(this);
            }
            if (isMissionBlock && playerExitedMissionBlock != null)
            {
                playerExitedMissionBlock(this);
            }
        }
    }

    public void ToggleItems(bool toggle)
    {
        foreach(ParticleSystem ps in allParticles)
        {
            ps.Stop();
        }
        foreach(Rigidbody rb in allPhysics)
        {
            // Rigidbodies sleep when toggle is false and wake when it is true.
            if (!toggle)
            {
                rb.Sleep();
            }
            else
            {
                rb.WakeUp();
            }
        }
    }
    /// <summary>
    /// Instantiates the sides of the blocks that don't have any connecting paths.
    /// </summary>
    public void FillSideBlocks()
    {
        northExit.FillSides();
        southExit.FillSides();
        westExit.FillSides();
        eastExit.FillSides();
        // Must run after the center is generated, because the spawner controller comes from it.
        spawnerController = centerBlock.SpawnerController;
        spawnerController.parentBlock = this;
    }

    public void CloseEntranceTransform()
    {
        // Uses the same mirrored index as OpenBlockEntrance and GetEntranceTransform.
        GetExit(entranceDirection).CloseEntrance(7 - entranceIndex);
    }

    public Transform GetEntranceTransform()
    {
        return GetExit(entranceDirection).GetIntersectionTransform(7 - entranceIndex);
    }

    public List<Transform> GetExitTransforms()
    {
        List<Transform> exitsTr = new List<Transform>();

        foreach(KeyValuePair<ExitDirection,int> kvp in exitDirections)
        {
            exitsTr.Add(GetExit(kvp.Key).GetIntersectionTransform(kvp.Value));
        }
        // Returns null rather than an empty list when the block has no exits. AddExitWaypoint
        // checks for that.
        if (exitsTr.Count > 0) {
            return exitsTr;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Opens an exit for each of the block's exit directions and adds the exit waypoints.
    /// </summary>
    public void SetExitPoints()
    {
        foreach (KeyValuePair<ExitDirection, int> entries in exitDirections) {
            GetExit(entries.Key).OpenExit(entries.Value);
        }
        AddExitWaypoint();
    }

    public void OpenBlockEntrance()
    {
        // A base block keeps its entrance closed but still gets an entrance waypoint.
        if (!isBaseBlock)
        {
            GetExit(entranceDirection).OpenExit(7 - entranceIndex);
        }
        AddEntranceWayPoint();
    }


    public void AddChildListeners()
    {
        if(childBlocks.Count > 0)
        {
            foreach(CityBlock cb in childBlocks)
            {
                // A child kept since the block last grew is listened to once only.
                cb.onBlockRemoved -= ChildPooled;
                cb.onBlockRemoved += ChildPooled;
            }
        }
        else
        {
            //if no childblocks found
            foreach (KeyValuePair<ExitDirection, int> entries in exitDirections)
            {
                // With no children, every side listed as an exit is closed again.
                GetExit(entries.Key).CloseAllExits();
            }
        }
    }

    public BlockExitController GetExit(ExitDirection direction)
    {
        BlockExitController exitController = null;
        switch (direction) {
            case ExitDirection.North:
                exitController = northExit;
                break;
            case ExitDirection.South:
                exitController = southExit;
                break;
            case ExitDirection.East:
                exitController = eastExit;
                break;
            case ExitDirection.West:
                exitController = westExit;
                break;
            default:
                // Any other value maps to the north exit.
                exitController = northExit;
                break;
        }
        return exitController;
    }

    /// <summary>
    /// Compares the block with another based on priority.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>-1 if has less priority, 1 if has higher priority, 0 if the same</returns>
    public int CompareTo(CityBlock other)
    {
        // Orders blocks by poolPriority, lowest first.
        if (poolPriority < other.poolPriority)
            return -1;
        if (poolPriority > other.poolPriority)
            return 1;
        else
            return 0;
    }

    private void ParentPooled()
    {
         GetExit(entranceDirection).ResetBlocks();
    }

    private void ChildPooled(CityBlock block )
    {
        // Closes this block's side facing the child, which is the side opposite the child's
        // entrance. It then stops listening, so the handler runs once per child.
        GetExit(BlockFactory.Instance.GetOppositeDirection(block.entranceDirection)).CloseAllExits();

        block.onBlockRemoved -= ChildPooled;
    }

	public void ResetBlock(){
        // Raised first so the parent can close its side toward this block before this block's
        // state is cleared.
        if(onBlockRemoved != null)
		    onBlockRemoved (this);

        exitCount = 0;
        exitDirections.Clear();

        spawnerController.ResetObstacles();

        hasCreatedNextBlock = false;
		hasEntered = false;
		isBaseBlock = false;

        northExit.ResetBlocks();
        southExit.ResetBlocks();
        westExit.ResetBlocks();
        eastExit.ResetBlocks();

		// Each child resets its entrance side, and this block stops listening to it. A child
		// pooled later therefore does not call back into this recycled block.
		foreach(CityBlock block in childBlocks){
			block.ParentPooled ();
			block.onBlockRemoved -= ChildPooled;
		}
		childBlocks.Clear ();
	}

    public void ToggleSpawningAtBlock(bool toggle, bool forced)
    {
        spawnerController.ToggleSpawning(toggle,forced);
    }

    public void LimitZombieSpawning(int limit)
    {
        spawnerController.SetSpawnLimit(limit);
    }

    public void AdjustSpawnDelay(float delay) {
        spawnerController.AdjustSpawnDelay(delay);
    }
    public void RespawnZombie(BaseZombie t)
    {
        spawnerController.RepositionZombie(t);
    }
    public void PlaceEvent(MissionsData mission)
    {
        spawnerController.SpawnEventPoint(mission);
    }
    public void PlaceNPC(Transform t, string eventPointName)
    {
        spawnerController.SpawnEventPoint(t, eventPointName);
    }

    public void PlaceLootPattern()
    {
        spawnerController.SpawnLootPattern();
    }
     
    void AddExitWaypoint()
    {
        // Each exit gets a waypoint object at local (10, 0, -10) from its intersection transform,
        // and the waypoint is handed to the spawner controller.
        if(GetExitTransforms() != null)
        {
            List<Transform> exitTransforms = GetExitTransforms();
            foreach(Transform exitTr in exitTransforms) {
                GameObject wayPoint = new GameObject();
                wayPoint.name = wayPointName;
                wayPoint.transform.parent = exitTr;
                wayPoint.transform.localPosition = defaultExitWayPointPosition;
                spawnerController.AddExitWayPoint(wayPoint.transform);
            }
        }
    }

    void AddEntranceWayPoint()
    {
        // The entrance waypoint uses the same local offset under the mirrored entrance
        // intersection.
        if(GetEntranceTransform() != null)
        {
            Transform entranceTr = GetEntranceTransform();
            GameObject wayPoint = new GameObject();
            wayPoint.name = "EntranceWaypoint";
            wayPoint.transform.parent = entranceTr;
            wayPoint.transform.localPosition = defaultExitWayPointPosition;
            spawnerController.AddExitWayPoint(wayPoint.transform);
        }
    }

    public void SetPathFinder(GameObject exitNode)
    {
        // Path lines are cleared before the new end target is added under the exit node.
        CarManager.Instance.ResetPathLines();
        spawnerController.SetWaypointNodes(VehicleHealth.Instance.gameObject, exitNode);
    }

    public void TogglePathFinder(bool toggle)
    {
        spawnerController.ToggleWayPointFinder(toggle);
    }

    public Transform GetEvent()
    {
        return spawnerController.GetEventPoint();
    }
}
