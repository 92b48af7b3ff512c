/*
 * Keeps inactive instances of each prefab under one container object and hands out their T
 * components for reuse. On the first enable, OnEnabled creates the container and, unless
 * manualInitialize is set, maxBuffer instances per prefab. Later enables pull every instance back
 * and replace destroyed ones. Every spawn goes through Spawned and PoolObject, which leave it
 * inactive at the origin and named like its prefab, and GetUnit matches on that name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractPool<T> : MonoBehaviour
{
	[SerializeField]
	public GameObject[] prefabs;	// Prefab Array to create mapped pool lists
	public int defaultBuffer = 10;	// Default amount of instantiated prefabs to create per index

	/// <summary>
	/// Number of instances per prefab and the length of GetUnit's cycle, copied from defaultBuffer
	/// in Initialize.
	/// </summary>
	private int maxBuffer;			
	protected GameObject container;
	/// <summary>
	/// Set only by CreatePoolForPrefabs or CreatePrefabsPerFrame; until then OnEnabled runs
	/// Initialize again on each enable.
	/// </summary>
	protected bool initialized;		
	[SerializeField]
	public bool manualInitialize;

	/// <summary>
	/// Pairs a pooled instance with its cached T component; GetUnit uses the first entry's priority
	/// as a cursor.
	/// </summary>
	protected class Unit<T1>
	{
		public string name;
		public GameObject gameObject;
		public T1 component;
		public int priority;

		public Unit(GameObject g)
		{
			name = g.name;
			gameObject = g;
			priority = 0;
			component = g.GetComponent<T1>();
		}
	}

	protected List<Unit<T>>[] pooledObjects { get; set; }	// Mapped lists of Instantiated Prefabs

	void OnEnable()
	{
		OnEnabled();
	}

	protected virtual void OnEnabled() // If for some reason on start the initialized is not initialized
	{
		if (!initialized) 
		{
			Initialize(transform, GetType().ToString());
		}
		else // Rebuffer Prefabs if that happens after scene refresh
		{
			RefillMissingObjects();
		}
	}

	/// <summary>
	/// With manualInitialize the lists stay null until a create method runs, and PoolAll and
	/// GetUnit need them built first.
	/// </summary>
	protected void Initialize(Transform parent, string poolName)
	{
		GameObject childHolder = new GameObject(poolName);
		childHolder.transform.parent = parent;
		container = childHolder;
		maxBuffer = defaultBuffer;
		pooledObjects = new List<Unit<T>>[prefabs.Length];

		if (!manualInitialize)
		{
			CreatePoolForPrefabs();
		}
	}

	/// <summary>
	/// PoolAll already respawns destroyed entries; the loop then assumes each list holds at least
	/// maxBuffer entries.
	/// </summary>
	public void RefillMissingObjects()
	{
		PoolAll();
		for (int i = 0; i < prefabs.Length; i++)
		{
			for (int j = 0; j < maxBuffer; j++)
			{
				if (isMissing(pooledObjects[i][j]))
				{
					pooledObjects[i][j] = new Unit<T>(Spawned(prefabs[i]));
				}
			}
		}
	}

	/// <summary>
	/// Create Instantiated Prefabs Per Index Using unit to lludk for unit
	/// </summary>
	public void CreatePoolForPrefabs()
	{
		pooledObjects = new List<Unit<T>>[prefabs.Length];

		for (int i = 0; i < prefabs.Length; i++)
		{
			pooledObjects[i] = new List<Unit<T>>();
			for (int j = 0; j < maxBuffer; j++)
			{
				pooledObjects[i].Add(new Unit<T>(Spawned(prefabs[i])));
			}
		}

		initialized = true;
	}

	public IEnumerator CreatePrefabsPerFrame()
	{
		pooledObjects = new List<Unit<T>>[prefabs.Length];

        int i = 0;
		while (i < prefabs.Length)
		{
			pooledObjects[i] = new List<Unit<T>>();
            int j = 0;

            while (j < maxBuffer)
			{
                // At deltaTime 0.05 (20 fps) with a higher MinFPS, the spawn waits for one end of
                // frame and then happens anyway.
                if (1 / Time.deltaTime < Loader.MinFPS)
                {
                    yield return Yielders.EndOfFrame;
                }
                pooledObjects[i].Add(new Unit<T>(Spawned(prefabs[i])));
                j++;
			}
            i++;
        }

		initialized = true;
		yield break;
	}

	protected virtual GameObject Spawned(GameObject prefab)
	{
		GameObject g = Instantiate(prefab);
		// Instantiate adds (Clone) to the name; restoring the prefab name lets GetUnit match by
		// name.
		g.name = prefab.name;
		PoolObject(g);

		return g;
	}

	public virtual void PoolObject(GameObject g)
	{
		if (g == null)
			return;

		g.SetActive(false);
		g.transform.SetParent(container.transform);
		g.transform.position = Vector3.zero;
		g.transform.rotation = Quaternion.identity;
	}

	public virtual void PoolAll()
	{
		for (int i = 0; i < pooledObjects.Length; i++)
		{
			for (int j = 0; j < pooledObjects[i].Count; j++)
			{
				// Respawns destroyed entries, then re-pools any that are active or parented
				// outside the container.
				if(pooledObjects[i][j].gameObject == null)
				{
					pooledObjects[i][j] = new Unit<T>(Spawned(prefabs[i]));
				}
				if(pooledObjects[i][j].gameObject.transform.parent != container.transform ||
				   pooledObjects[i][j].gameObject.activeSelf)
				{
					PoolObject(pooledObjects[i][j].gameObject);
				}
			}
		}	
	}

	public virtual T GetUnit()
	{
		return GetUnit(prefabs[0].name);
	}

	public virtual T GetUnit(int index)
	{
		return GetUnit(prefabs[index].name);
	}

	/// <summary>
	/// Any container child can be returned, from any prefab; prefabIndex only matters when the
	/// container is empty or the result is missing.
	/// </summary>
	public T GetRandomUnit(bool hardPool = true)
	{
		T unit = default(T);
		int prefabIndex = Random.Range(0, prefabs.Length);

		if (container.transform.childCount > 0)
		{
			int child = Random.Range(0, container.transform.childCount);
			Transform C = container.transform.GetChild(child);
			unit = C.GetComponent<T>();
		}
		else if(hardPool)
		{
			unit = GetUnit(prefabs[prefabIndex].name);
		}
		else
		{
			// Spawned parents the new instance to the container, so the recursive call takes the
			// first branch.
			pooledObjects[prefabIndex].Add(new Unit<T>(Spawned(prefabs[prefabIndex])));
			unit = GetRandomUnit();
		}

		if (isMissing(unit))
		{
			Debug.LogWarning("Missing Object " + prefabs[prefabIndex].name + ", Pooled hard");
			unit = GetUnit(prefabs[prefabIndex].name);
		}

		return unit;
	}

	/// <summary>
	/// Allocate Instantiated Prefab From a Certain Type. Pool a new older one little by little using priority
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public T GetUnit(string name, bool hardPool = true)
	{
		T unit = default(T);
		for (int i = 0; i < pooledObjects.Length; i++)
		{
			if (pooledObjects[i][0].name == name)
			{
				for (int j = 0; j < pooledObjects[i].Count; j++)
				{
					if(isMissing(pooledObjects[i][j]))
					{
						pooledObjects[i][j] = new Unit<T>(Spawned(prefabs[i]));
					}
					// The loop always breaks after j = 0, so only the first entry's priority
					// advances. With maxBuffer 10 and hardPool, calls return index 0, 1, ..., 9;
					// then priority 11 resets to 1 and index 0 follows. Without hardPool each call
					// returns a newly appended instance. An unmatched name returns default(T).
					pooledObjects[i][j].priority++;
					if (pooledObjects[i][j].priority > maxBuffer)
					{
						pooledObjects[i][j].priority = 1;
  						unit = pooledObjects[i][j].component;
						if (!hardPool)
						{
							pooledObjects[i].Add(new Unit<T>(Spawned(prefabs[i])));
							unit = pooledObjects[i][pooledObjects[i].Count - 1].component;
						}
  					}
					else if (!hardPool)
					{
						pooledObjects[i].Add(new Unit<T>(Spawned(prefabs[i])));
						unit = pooledObjects[i][pooledObjects[i].Count - 1].component;
					}
					else
					{
						unit = pooledObjects[i][pooledObjects[i][j].priority - 1].component;
					}
					break;
				}
				break;
			}
		}

		return unit;
	}

	bool isMissing(T unit)
	{
		return EqualityComparer<T>.Default.Equals(unit, default(T)) || (object)unit == null;
	}
	bool isMissing(Unit<T> unit)
	{
		return unit.gameObject == null;
	}
}
