using UnityEngine;
using System.Collections.Generic;
using CityObjects;

/// <summary>
/// Builds the stage's city from pooled blocks: the base block first, then the children of the block
/// the player is in, while the blocks left behind go back to the pool. Each new block takes the
/// next mission of the stage, so the first mission (the main one) sits on the base block.
/// </summary>
public class CityManager : MonoBehaviour
{
    public static CityManager Instance { get; private set; }

    [SerializeField] private int exitsPerBlock = 2;

    public List<CityBlock> blockList = new List<CityBlock>();
    public CityBlock currentBlock;
    public CityBlock mainMissionBlock;
    public BaseMission currentMission;
    // An endless city keeps growing; otherwise it stops after the stage's length in blocks.
    public bool isEndless;

    private List<MissionsData> missions;
    private int blocksLeft;

    void Awake()
    {
        Instance = this;
    }

    public void InitializeCity(int length, List<MissionsData> missionList)
    {
        blocksLeft = length;
        missions = new List<MissionsData>(missionList);
        currentBlock = CreateBlock(null, ExitDirection.North, 0);
        currentBlock.isBaseBlock = true;
    }

    /// <summary>
    /// Only the current block grows, after its path check has given it its exits; each exit without
    /// a child gets one whose entrance faces it, so a child pooled since the block last grew is grown
    /// anew and the road to it, closed when it was pooled, is opened again.
    /// </summary>
    public void CreateChildBlocks(CityBlock block)
    {
        if (block != currentBlock || block.exitDirections.Count == 0)
            return;

        foreach (KeyValuePair<ExitDirection, int> exit in block.exitDirections)
        {
            if (!isEndless && blocksLeft <= 0)
                break;
            if (block.childBlocks.Exists(c => c.entranceDirection == BlockFactory.Instance.GetOppositeDirection(exit.Key)))
                continue;
            CityBlock child = CreateBlock(block, exit.Key, exit.Value);
            block.childBlocks.Add(child);
            child.OpenBlockEntrance();
            if (block.hasCreatedNextBlock)
                block.GetExit(exit.Key).OpenExit(exit.Value);
        }
        block.hasCreatedNextBlock = true;
        block.AddChildListeners();
    }

    /// <summary>
    /// Takes a block out of the pool and puts it next to its parent, on the side of the parent's
    /// exit, then starts the check of its free exits.
    /// </summary>
    private CityBlock CreateBlock(CityBlock parent, ExitDirection direction, int exitIndex)
    {
        CityBlock block = BlockFactory.Instance.GenerateBlock(Vector3.zero, direction, exitsPerBlock);
        // Out of the pool's container, so the pool does not hand it out again while in use.
        block.transform.SetParent(transform);
        block.transform.position = parent == null ? transform.position
            : parent.transform.position + Vector3.Scale(GetDirection(direction), parent.blockSize);
        block.parentBlock = parent;
        block.entranceIndex = exitIndex;
        block.playerEnteredBlock += OnPlayerEnteredBlock;
        block.playerEnteredMissionBlock += OnPlayerEnteredMissionBlock;
        block.playerExitedMissionBlock += OnPlayerExitedMissionBlock;
        blockList.Add(block);
        blocksLeft--;

        if (missions.Count > 0)
        {
            block.PlaceEvent(missions[0]);
            missions.RemoveAt(0);
            if (currentMission == null)
            {
                currentMission = block.blockMission;
                mainMissionBlock = block;
            }
        }

        BlockFactory.Instance.OpenExitPaths(block);
        return block;
    }

    /// <summary>
    /// Keeps the entered block, its parent, its children and the mission blocks; pools the rest.
    /// </summary>
    private void OnPlayerEnteredBlock(CityBlock block)
    {
        currentBlock = block;
        CreateChildBlocks(block);

        foreach (CityBlock b in blockList.ToArray())
        {
            if (b != block && b != block.parentBlock && b.parentBlock != block && !b.isMissionBlock)
                RemoveBlock(b);
        }
    }

    // A finished mission switches itself off and is told nothing more.
    private void OnPlayerEnteredMissionBlock(CityBlock block)
    {
        if (block.blockMission.gameObject.activeSelf)
            block.blockMission.OnPlayerAtMissionArea();
    }

    private void OnPlayerExitedMissionBlock(CityBlock block)
    {
        if (block.blockMission.gameObject.activeSelf)
            block.blockMission.OnPlayerLeftMissionArea();
    }

    private void RemoveBlock(CityBlock block)
    {
        block.playerEnteredBlock -= OnPlayerEnteredBlock;
        block.playerEnteredMissionBlock -= OnPlayerEnteredMissionBlock;
        block.playerExitedMissionBlock -= OnPlayerExitedMissionBlock;
        blockList.Remove(block);
        if (block.parentBlock != null)
            block.parentBlock.childBlocks.Remove(block);
        foreach (CityBlock child in block.childBlocks)
            child.parentBlock = null;

        // The center piece goes back to the city pool, which also clears its loot.
        CityObjectsPool.instance.PoolObject(block.centerBlock.SpawnerController.gameObject, ObjectType.CenterBlock);
        BlockFactory.Instance.RemoveBlock(block);
    }

    private Vector3 GetDirection(ExitDirection direction)
    {
        switch (direction)
        {
            case ExitDirection.North: return Vector3.forward;
            case ExitDirection.South: return Vector3.back;
            case ExitDirection.East: return Vector3.right;
            default: return Vector3.left;
        }
    }
}
