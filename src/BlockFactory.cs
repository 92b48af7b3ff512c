/*
 * Builds and recycles city blocks from pools. GenerateBlock takes a block from BlockPool, sets its
 * exit count and its entrance (the side opposite the direction it was reached from), places a
 * pooled center piece and fills its sides. OpenExitPaths then hands the block to an idle
 * PathChecker, whose pathHasBeenChecked callback lands in SetBlockExits; that method picks the
 * exit directions and calls Initialize. PathCheckers live in one list and are reused while not
 * calculating, and a new one is instantiated only when all are busy. RemoveBlock resets a block
 * and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CityObjects;


/// <summary>
/// Contains all methods for instantiating the Center,Side,and Block prefabs.
/// </summary>
public class BlockFactory : MonoBehaviour
{
    [SerializeField] private CityBlock cityBlockPrefab;
    [SerializeField] private GameObject[] centerBlockPrefabs;
    [SerializeField] private GameObject[] sideBlockPrefabs;
    [SerializeField] private GameObject[] exitPrefabs;
    [SerializeField] private PathChecker pathCheckerPrefab;
    [SerializeField]private List<PathChecker> pathCheckers;
	/// <summary>
	/// Cached scene instance. Instance fills it lazily on first access by searching the scene, then
	/// keeps returning the cached one.
	/// </summary>
	private static BlockFactory instance;

    public static BlockFactory Instance { 
		get
		{
			if (instance == null)
				instance = (BlockFactory) FindObjectOfType(typeof(BlockFactory));
			
			return instance;
		}
	}

	/// <summary>
	/// Exits are not chosen here: exitsToGenerate only sets the target count that SetBlockExits
	/// later fills. Example: with the defaults the entrance is South and the block wants one exit.
	/// </summary>
	public CityBlock GenerateBlock(Vector3 nextPosition, ExitDirection fromDirection = ExitDirection.North,int exitsToGenerate = 1){
		CityBlock o = BlockPool.instance.GetUnit ();
        o.name = cityBlockPrefab.name;
        o.exitCount = exitsToGenerate;
        o.entranceDirection = GetOppositeDirection (fromDirection);
        // The center must be placed before FillSideBlocks, because FillSideBlocks reads the
        // spawner controller that GenerateRandomCenter caches.
        o.centerBlock.GenerateRandomCenter(CreateCenterBlock());
        o.FillSideBlocks();

		return o;
	}

    public GameObject CreateSideBlock()
    {
        int prefabIndex = UnityEngine.Random.Range(0, sideBlockPrefabs.Length);
        return CityObjectsPool.instance.GetObjectType(ObjectType.SideBlock);
    }
    public GameObject CreateCenterBlock()
    {
        int prefabIndex = UnityEngine.Random.Range(0, centerBlockPrefabs.Length);
        return CityObjectsPool.instance.GetObjectType(ObjectType.CenterBlock);
    }
    public GameObject CreateExit()
    {
        int prefabIndex = UnityEngine.Random.Range(0, exitPrefabs.Length);
        return CityObjectsPool.instance.GetObjectType(ObjectType.Exit);
    }
    public void OpenExitPaths(CityBlock block)
    {
        PathChecker pc = GetAvailablePathChecker();
        if (pc != null) {
            pc.ResetChecker();
            pc.transform.localPosition = block.transform.localPosition;
            pc.calculatingBlock = block;
            pc.CheckPathAvailability();
            // The handler unsubscribes itself in SetBlockExits, so a reused checker calls it once
            // per request.
            pc.pathHasBeenChecked += SetBlockExits;
        }
    }

    private PathChecker GetAvailablePathChecker()
    {
        foreach(PathChecker pc in pathCheckers)
        {
            if (!pc.isCalculating)
            {
                return pc; 
            }
        }
        // When every checker is busy the list grows by one. It never shrinks.
        return CreatePathChecker();
    }

    private PathChecker CreatePathChecker()
    {
       PathChecker pc =  Instantiate(pathCheckerPrefab);
        pc.transform.parent = transform;
        pc.name = "PathChecker_" + pathCheckers.Count;
        pathCheckers.Add(pc);
        return pc;
    }
    private void SetBlockExits(List<ExitDirection> blockedExits,CityBlock newCityBlock, PathChecker pc) {
        pc.pathHasBeenChecked -= SetBlockExits;
        newCityBlock.blockedExits = blockedExits.ToArray();

        // Caps the random draws at 1000, so the loop still ends when the wanted exit count exceeds
        // the free directions; the block then keeps fewer exits than exitCount. Each accepted exit
        // gets a random index from 1 to 5, since the integer Range excludes its upper bound.
        int limit = 1000;
        while (newCityBlock.exitCount != newCityBlock.exitDirections.Count && limit > 0)
        {
            ExitDirection dir = GetRandomExitDirection();
            limit--;
            if (!newCityBlock.exitDirections.ContainsKey(dir) && !blockedExits.Contains(dir))
            {
                newCityBlock.exitDirections.Add(dir, UnityEngine.Random.Range(1, 6));
            }
        }
        newCityBlock.Initialize();
    }
 
	public void RemoveBlock(CityBlock block){
		block.ResetBlock ();
		BlockPool.instance.PoolObject (block.gameObject);
	}

	/// <summary>
	/// Any value other than the four compass directions falls back to North.
	/// </summary>
	public ExitDirection GetOppositeDirection(ExitDirection direction){
		ExitDirection newDirection = ExitDirection.North;
		switch (direction) {
		case ExitDirection.North:
			newDirection = ExitDirection.South;
			break;
		case ExitDirection.South:
			newDirection = ExitDirection.North;
			break;
		case ExitDirection.East:
			newDirection = ExitDirection.West;
			break;
		case ExitDirection.West:
			newDirection = ExitDirection.East;
			break;
		}
		return newDirection;
	}

	private ExitDirection GetRandomExitDirection(){
		
		Array values = Enum.GetValues(typeof(ExitDirection));

		// Draws uniformly over every value the enum declares. The caller filters out directions
		// already taken and blocked ones.
		return (ExitDirection) values.GetValue(UnityEngine.Random.Range(0, values.Length));
	}
}
