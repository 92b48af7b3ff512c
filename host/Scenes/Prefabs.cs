using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The prefabs the pools and the Game scene copy: city pieces, missions, pickups, world UI and the
/// zombie. Made once and reused (made again after Engine.Reset destroyed them).
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// A city block is a square of this side; its path checker looks one side away.
    /// </summary>
    public const float BlockSize = 60f;

    static readonly Dictionary<string, GameObject[]> made = new Dictionary<string, GameObject[]>();

    static GameObject[] Get(string key, Func<GameObject[]> make)
    {
        GameObject[] found;
        if (!made.TryGetValue(key, out found) || found[0] == null)
        {
            made[key] = found = make();
        }
        return found;
    }

    public static GameObject CityBlock => Get("CityBlock", () => new[] { MakeCityBlock() })[0];
    public static GameObject CenterBlock => Get("CenterBlock", () => new[] { MakeCenterBlock() })[0];
    public static GameObject SideBlock => Get("SideBlock", () => new[] { Prefab("SideBlock", typeof(CityBlockSettings)) })[0];
    public static GameObject Exit => Get("Exit", () => new[] { MakeExit() })[0];
    public static GameObject PathChecker => Get("PathChecker", () => new[] { MakePathChecker() })[0];
    public static GameObject Zombie => Get("Zombie", () => new[] { MakeZombie() })[0];
    public static GameObject WorldText => Get("WorldText", () => new[] { MakeWorldText() })[0];
    public static GameObject Indicator => Get("Indicator", () => new[] { MakeIndicator() })[0];
    public static GameObject CoinPattern => Get("CoinPattern", () => new[] { MakeCoinPattern() })[0];
    public static GameObject[] Pickups => Get("Pickups", () => new[] { MakePickup<CurrencyPickup>("CoinPickup"), MakePickup<RepairPickup>("RepairPickup") });

    /// <summary>
    /// One per mission type, named so MissionPool.GetUnit finds it by MissionType.
    /// </summary>
    public static GameObject[] Missions => Get("Missions", () => new[]
    {
        MakeCoins(), MakeDefend(), MakeRescue(), MakeRamp(), MakeRampage(), Prefab("Endless", typeof(EndlessMission))
    });

    /// <summary>
    /// A block: its trigger (block layer 12, where path checkers look), the center slot and four
    /// sides of eight intersection slots. Slot i of a side lines up with slot 7 - i of the facing
    /// side of the next block.
    /// </summary>
    static GameObject MakeCityBlock()
    {
        GameObject go = Prefab("CityBlock");
        Box(go, new Vector3(BlockSize, 10f, BlockSize), true, 12);
        CityBlock block = go.AddComponent<CityBlock>();
        block.centerBlock = Make<CenterBlockController>("Center", go.transform);
        block.northExit = Side("North", go.transform, 0f);
        block.southExit = Side("South", go.transform, 180f);
        block.eastExit = Side("East", go.transform, 90f);
        block.westExit = Side("West", go.transform, 270f);
        block.minimapCameraHolder = Make("MinimapCameraHolder", go.transform).transform;
        block.buildingSlots = new Transform[0];
        return go;
    }

    static BlockExitController Side(string name, Transform block, float yaw)
    {
        BlockExitController side = Make<BlockExitController>(name, block);
        side.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        var slots = new InterSectionController[8];
        for (int i = 0; i < 8; i++)
        {
            slots[i] = Make<InterSectionController>("Slot" + i, side.transform);
            slots[i].transform.localPosition = new Vector3((i - 3.5f) * BlockSize / 8f, 0f, BlockSize / 2f);
        }
        return Set(side, "slots", slots);
    }

    /// <summary>
    /// The center piece: a road cross (road layer 16), zombie spawn points (one beside the road),
    /// two obstacle cars, and the point groups missions, NPCs and loot are placed on.
    /// </summary>
    static GameObject MakeCenterBlock()
    {
        GameObject go = Prefab("CenterBlock", typeof(BlockMissionManager), typeof(CityBlockSettings));
        Box(Make("RoadNS", go.transform), new Vector3(8f, 1f, BlockSize - 4f), false, 16);
        Box(Make("RoadEW", go.transform), new Vector3(BlockSize - 4f, 1f, 8f), false, 16);
        string[] groups = { "PickupPoints", "DefendPoints", "DeliveryPoints", "RampagePoints", "RampPoints", "LootPoints" };
        for (int i = 0; i < groups.Length; i++)
        {
            Transform g = Make(groups[i], go.transform).transform;
            Make(groups[i] + "1", g).At(14f, 0f, 4f * i - 10f);
            Make(groups[i] + "2", g).At(-14f, 0f, 10f - 4f * i);
        }
        Transform spawns = Make("SpawnPoints", go.transform).transform;
        var spawnPoints = new List<SpawnPoint>
        {
            Make<SpawnPoint>("SpawnPoint1", spawns),
            Make<SpawnPoint>("SpawnPoint2", spawns),
            Make<PlayerSpawnPoint>("RoadSpawnPoint", spawns)
        };
        spawnPoints[0].transform.localPosition = new Vector3(20f, 0f, 20f);
        spawnPoints[1].transform.localPosition = new Vector3(-20f, 0f, -20f);
        spawnPoints[2].transform.localPosition = new Vector3(6f, 0f, 18f);
        foreach (Vector3 p in new[] { new Vector3(-2f, 0f, 15f), new Vector3(2f, 0f, -15f) })
        {
            GameObject car = Make("ObstacleCar", go.transform, typeof(MeshRenderer), typeof(ObstacleCar)).At(p.x, p.y, p.z);
            Box(car, new Vector3(2f, 1.5f, 4f), true);
        }
        Set(go.AddComponent<BlockSpawnerController>(),
            "blockMissionManager", go.GetComponent<BlockMissionManager>(),
            "spawnPoints", spawnPoints,
            "obstacleCars", new List<ObstacleCar>(),
            "wayPointFinder", Make<FindWP>("WayPointFinder", go.transform));
        return go;
    }

    static GameObject MakeExit()
    {
        GameObject go = Prefab("Exit", typeof(CityBlockSettings));
        Box(Make("Road", go.transform).At(0f, 0f, -2f), new Vector3(6f, 1f, 4f), false, 16);
        return go;
    }

    static GameObject MakePathChecker()
    {
        GameObject go = Prefab("PathChecker");
        PathChecker checker = go.AddComponent<PathChecker>();
        return Set(checker,
            "northCollider", Direction(go, ExitDirection.North, Vector3.forward),
            "southCollider", Direction(go, ExitDirection.South, Vector3.back),
            "westCollider", Direction(go, ExitDirection.West, Vector3.left),
            "eastCollider", Direction(go, ExitDirection.East, Vector3.right)).gameObject;
    }

    // The point one block away that the checker tests for an existing block.
    static PathCollider Direction(GameObject checker, ExitDirection direction, Vector3 way)
    {
        PathCollider c = Make<PathCollider>(direction + "Check", checker.transform);
        c.transform.localPosition = way * BlockSize;
        c.checkerDirection = direction;
        return c;
    }

    /// <summary>
    /// A zombie: tag Enemy on layer 9, where the weapons and explosions look for them.
    /// </summary>
    static GameObject MakeZombie()
    {
        GameObject go = Prefab("Zombie", typeof(BaseZombie), typeof(Zombie.ZombieAI));
        go.tag = "Enemy";
        Ball(go, 0.5f, false, 9);
        return go;
    }

    static GameObject MakeWorldText()
    {
        GameObject go = Prefab("WorldText");
        Text text = go.AddComponent<Text>();
        Label("WorldTextCopy", go.transform);
        Set(go.AddComponent<WorldText>(), "_uiText", text);
        return go;
    }

    static GameObject MakeIndicator()
    {
        GameObject go = Prefab("WorldUIIndicator", typeof(Image), typeof(MeshRenderer));
        Image holder = Img("TextHolder", go.transform);
        Set(go.AddComponent<WorldUIIndicator>(), "_line", Img("Line", go.transform), "_textHolder", holder, "_text", Label("IndicatorText", holder.transform));
        return go;
    }

    static GameObject MakeCoinPattern()
    {
        GameObject go = Prefab("CoinPattern");
        for (int i = 0; i < 5; i++)
        {
            GameObject coin = Make("Coin", go.transform).At(0f, 0f, i * 2f);
            coin.tag = "Coin";
            Ball(coin, 0.5f, true);
        }
        return go;
    }

    static GameObject MakePickup<T>(string name) where T : BasePickup
    {
        GameObject go = Prefab(name);
        Box(go, new Vector3(4f, 4f, 4f), true);
        T pickup = go.AddComponent<T>();
        if (pickup is CurrencyPickup coins)
        {
            coins.rewardAmount = 50;
            coins.currencyType = CurrencyType.Coins;
        }
        return go;
    }

    static GameObject MakeCoins()
    {
        GameObject go = Prefab("Coins");
        go.AddComponent<CoinCollector>().eventPointName = "PickupPoints";
        return go;
    }

    /// <summary>
    /// The defend point: its survivor models, a hidden HP bar, and a body so zombies touching it
    /// collide with it.
    /// </summary>
    static GameObject MakeDefend()
    {
        GameObject go = Prefab("Defend", typeof(Rigidbody));
        Box(go, new Vector3(4f, 2f, 4f), false);
        Transform models = Make("Models", go.transform).transform;
        Make("Survivor", models);
        Make("Survivors", models);
        GameObject hp = Make("HpBar", go.transform, typeof(HpBar)).Off();
        Img("HpFill", hp.transform);
        Set(go.AddComponent<DefendMission>(), "_hpBar", hp.GetComponent<HpBar>());
        return go;
    }

    /// <summary>
    /// The mission giver's trigger and five survivors (DeliverCollision triggers) to deliver.
    /// </summary>
    static GameObject MakeRescue()
    {
        GameObject go = Prefab("Rescue");
        Box(go, new Vector3(6f, 4f, 6f), true);
        var npcs = new List<Transform>();
        for (int i = 1; i <= 5; i++)
        {
            GameObject npc = Make("Survivor" + i, go.transform, typeof(DeliverCollision));
            Ball(npc, 2f, true);
            npcs.Add(npc.transform);
        }
        Set(go.AddComponent<DeliverMission>(), "npcs", npcs);
        return go;
    }

    static GameObject MakeRamp()
    {
        GameObject go = Prefab("Ramp");
        Box(go, new Vector3(6f, 4f, 6f), true);
        GameObject checker = Make("RampChecker", go.transform, typeof(RampChecker)).At(0f, 0f, -10f);
        Box(checker, new Vector3(6f, 4f, 2f), true);
        go.AddComponent<RampMission>().rampChecker = checker.GetComponent<RampChecker>();
        return go;
    }

    static GameObject MakeRampage()
    {
        GameObject go = Prefab("Rampage");
        Box(go, new Vector3(10f, 4f, 10f), true);
        Set(go.AddComponent<RampageMission>(), "sprite", Make<SpriteRenderer>("Area", go.transform));
        return go;
    }
}
