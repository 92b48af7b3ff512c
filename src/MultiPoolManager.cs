/*
 * Finds every AbstractPool component under one persistent object, builds their instances at load
 * time and returns objects to their pools around scene changes. Awake keeps one instance across
 * scenes, collects the pools, refreshes them and subscribes to TransitionManager's scene-start
 * event. RefreshPools toggles each enabled pool so that its OnEnabled respawns destroyed entries.
 * PoolCity returns the objects of the city-related pools. ManualInitializePools builds each pool
 * in a fixed order while updating an optional label and fill image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MultiPoolManager : MonoBehaviour
{
    /// <summary>
    /// Static flag set by the first Awake; any later copy destroys its GameObject immediately, and
    /// nothing here clears the flag.
    /// </summary>
    public static bool hasInstance = false;

    private static MultiPoolManager _instance = null;
    /// <summary>
    /// Lazily resolves the manager from the cached reference, else one found in the loaded scenes,
    /// else a copy of the prefab loaded from Resources at PoolPath; whichever is found or created
    /// is cached.
    /// </summary>
    public static MultiPoolManager instance
    {
        get
        {
            _instance = _instance ?? FindObjectOfType<MultiPoolManager>();
            _instance = _instance ?? (Instantiate(Resources.Load(PoolPath)) as GameObject).GetComponent<MultiPoolManager>();
            return _instance;
        }
    }

    /// <summary>
    /// OnLevelWasLoaded refreshes the pools only when the loaded scene's build index equals this
    /// value.
    /// </summary>
    const int LevelToRefresh = 1;
    const string PoolPath = "Prefabs/Pool/PoolMaster";

    /// <summary>
    /// Activated at the start of ManualInitializePools.
    /// </summary>
    [SerializeField] GameObject poolParent;
    /// <summary>
    /// The pools gathered by GetPools; their order fixes which build branch each one receives in
    /// ManualInitializePools.
    /// </summary>
    [SerializeField] Component[] childComponents;
    /// <summary>
    /// When set, ManualInitializePools builds pools frame by frame through CreatePrefabsPerFrame;
    /// otherwise it builds them all at once.
    /// </summary>
    public bool manualInitialize;

    void Awake()
    {
        if (hasInstance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        else
        {
            // Passing the component keeps its whole GameObject, with the pools beneath it, alive
            // across scene loads.
            DontDestroyOnLoad(this);
            hasInstance = true;
        }

        // Pools are collected before RefreshPools, which walks childComponents.
        childComponents = GetPools();

        RefreshPools();

        TransitionManager.instance.onSceneStartLoad += OnSceneStartLoad;

        Debug.Log("OnSceneStartLoad");
    }

    /// <summary>
    /// Gathers pools only if none were collected yet.
    /// </summary>
    public void InitializePools()
    {
        if (childComponents.Length > 0)
            return;

        childComponents = GetPools();
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == LevelToRefresh)
        {
            RefreshPools();
        }
    }

    /// <summary>
    /// Includes inactive children and matches only types whose direct base class is a constructed
    /// AbstractPool&lt;&gt;; a class deriving from such a pool subclass is skipped.
    /// </summary>
    Component[] GetPools()
    {
        List<Component> pool = new List<Component>();
        var components = GetComponentsInChildren<Component>(true);

        for (var i = 0; i < components.Length; i++)
        {
            if (components[i].GetType().BaseType.IsGenericType)
            {
                if (components[i].GetType().BaseType.GetGenericTypeDefinition() == typeof(AbstractPool<>))
                {
                    pool.Add(components[i]);
                }
            }
        }
        return pool.ToArray();
    }

    /// <summary>
    /// Toggling enabled re-runs OnEnabled, which refills missing objects. Disabled pools are
    /// skipped.
    /// </summary>
    public void RefreshPools()
    {
        for (var i = 0; i < childComponents.Length; i++)
        {
            if (!((Behaviour)childComponents[i]).enabled)
                continue;

            ((Behaviour)childComponents[i]).enabled = false;
            ((Behaviour)childComponents[i]).enabled = true;
        }

        // After the toggles, PoolCity returns objects, then each city pool respawns destroyed
        // entries if a CityObjectsPool instance exists.
        PoolCity();

        var citypool = CityObjects.CityObjectsPool.instance;

        if (citypool != null)
        {
            for (int i = 0; i < CityObjects.CityObjectsPool.instance.pools.Count; i++)
            {
                CityObjects.CityObjectsPool.instance.pools[i].RefillMissingObjects();
            }
        }
    }

    /// <summary>
    /// Runs only while a CityObjectsPool instance exists and its isCollected is false; each PoolAll
    /// also respawns destroyed entries before deactivating the others.
    /// </summary>
    public void PoolCity()
    {
        var citypool = CityObjects.CityObjectsPool.instance;
        if (citypool != null && !citypool.isCollected)
        {
            MissionPool.instance.PoolAll();
            BulletPool.instance.PoolAll();
            WeaponPickupPool.instance.PoolAll();
            WorldTextPool.instance.PoolAll();
            WorldUiIndicatorPool.instance.PoolAll();
            for (int i = 0; i < CityObjects.CityObjectsPool.instance.pools.Count; i++)
            {
                CityObjects.CityObjectsPool.instance.pools[i].PoolAll();
            }
        }
    }

    /// <summary>
    /// Handler subscribed in Awake, so objects go back to their pools whenever a scene transition
    /// begins.
    /// </summary>
    void OnSceneStartLoad(string sceneName)
    {
        PoolCity();
    }

    /// <summary>
    /// Index i selects the pool type fetched from childComponents[i], so the components' hierarchy
    /// order must follow this switch. Indices above 10 build nothing but still update the label and
    /// fill. Each yield return StartCoroutine waits for that pool's per-frame build to finish.
    /// </summary>
    public IEnumerator ManualInitializePools(Text text = null, Image fill = null)
    {
        poolParent.SetActive(true);
        Debug.Log(childComponents.Length);

        var desc = "Loading";

        for (int i = 0; i < childComponents.Length; i++)
        {
            switch (i)
            {
                case 0:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<AbstractPool<ParticleSystem>>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<AbstractPool<ParticleSystem>>().CreatePrefabsPerFrame());
                    }

                    desc = "SETTING UP SPECIAL EFFECTS";
                    break;
                case 1:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<LaserSparkPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<LaserSparkPool>().CreatePrefabsPerFrame());
                    }

                    desc = "SETTING UP SPECIAL EFFECTS";
                    break;
                case 2:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<BulletPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<BulletPool>().CreatePrefabsPerFrame());
                    }

                    desc = "RELOADING GATLING GUN";
                    break;
                case 3:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<FlamePool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<FlamePool>().CreatePrefabsPerFrame());
                    }

                    desc = "RELOADING GATLING GUN";
                    break;
                case 4:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<MissilePool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<MissilePool>().CreatePrefabsPerFrame());
                    }

                    desc = "POLISHING MISSILES";
                    break;
                case 5:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<MissionPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<MissionPool>().CreatePrefabsPerFrame());
                    }

                    desc = "INFECTING CIVILIANS";
                    break;
                case 6:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<BlockPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<BlockPool>().CreatePrefabsPerFrame());
                    }

                    desc = "CLEANING THE STREET";
                    break;
                case 7:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<WeaponPickupPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<WeaponPickupPool>().CreatePrefabsPerFrame());
                    }

                    desc = "ORIENTING THE ZOMBIES";
                    break;
                case 8:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<WorldTextPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<WorldTextPool>().CreatePrefabsPerFrame());
                    }

                    desc = "ORIENTING THE ZOMBIES";
                    break;
                case 9:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<WorldUiIndicatorPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<WorldUiIndicatorPool>().CreatePrefabsPerFrame());
                    }

                    desc = "FINISHING PAINT JOBS";
                    break;
                case 10:
                    if (!manualInitialize)
                    {
                        childComponents[i].GetComponent<LootPatternPool>().CreatePoolForPrefabs();
                    }
                    else
                    {
                        yield return StartCoroutine(childComponents[i].GetComponent<LootPatternPool>().CreatePrefabsPerFrame());
                    }

                    desc = "LOANING YOUR REWARDS";
                    break;
            }

            // The label is written after the pool is built, so it shows the text chosen for the
            // pool just finished.
            if (text != null)
                text.text = desc;

            if (fill != null)
            {
                // Fill runs from 0.75 down toward 0.3: with 11 pools, i = 0 gives 0.75 and i = 10
                // gives about 0.34.
                fill.fillAmount = Mathf.Lerp(0.75f, 0.3f, (float)i / childComponents.Length);
            }
        }

        // City pools are built last; in the immediate branch the fill is not updated.
        if (!manualInitialize)
        {
            for (int i = 0; i < CityObjects.CityObjectsPool.instance.pools.Count; i++)
            {
                CityObjects.CityObjectsPool.instance.pools[i].CreatePoolForPrefabs();
            }
        }
        else
        {
            for (int i = 0; i < CityObjects.CityObjectsPool.instance.pools.Count; i++)
            {
                yield return StartCoroutine(CityObjects.CityObjectsPool.instance.pools[i].CreatePrefabsPerFrame());
                // Fill continues from 0.3 toward 0: with 4 city pools the values are 0.3, 0.225,
                // 0.15 and 0.075.
                if (fill != null)
                    fill.fillAmount = Mathf.Lerp(0.3f, 0f, (float)i / CityObjects.CityObjectsPool.instance.pools.Count);
            }
        }

        if (text != null)
            text.text = "ALMOST DONE";
        yield break;
    }
}
