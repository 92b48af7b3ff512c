using UnityEngine;

/// <summary>
/// Places a center block's mission, NPCs, coin pattern and weapon pickup. Its children named like
/// an eventPointName ("PickupPoints", "DefendPoints", ...) and "LootPoints" hold the points used.
/// </summary>
public class BlockMissionManager : MonoBehaviour
{
    private const string lootPointName = "LootPoints";

    private Transform currentEvent;
    private Transform coinPattern;
    private Transform weaponPickup;

    /// <summary>
    /// Takes a fresh mission of the data's MissionType from the mission pool, hands it its data
    /// (before OnEnable reads it) and its HUD sign (after OnEnable clears it), makes the block its
    /// mission block and puts it on an event point.
    /// </summary>
    public void SpawnEventPoint(MissionsData missionData, CityBlock block)
    {
        BaseMission mission = MissionPool.instance.GetUnit(missionData.MissionType, false);
        mission.missionData = missionData;
        mission.gameObject.SetActive(true);
        mission.missionSign = GameManager.Instance.AddObjectives(missionData);
        block.blockMission = mission;
        block.isMissionBlock = true;
        GameManager.Instance.inGameMissions.Add(mission);
        SpawnEventPoint(mission.transform, mission.eventPointName);
    }

    public void SpawnEventPoint(Transform t, string eventPointName)
    {
        currentEvent = GetPoint(eventPointName);
        t.position = currentEvent.position;
    }

    public Transform GetCurrentEvent()
    {
        return currentEvent;
    }

    public void SpawnCoinPattern()
    {
        coinPattern = PlaceLoot(LootPatternPool.instance.GetRandomUnit(false));
        // Coins picked up from this pattern on an earlier block show again.
        foreach (Transform coin in coinPattern)
            coin.gameObject.SetActive(true);
    }

    public void SpawnWeapons()
    {
        weaponPickup = PlaceLoot(WeaponPickupPool.instance.GetRandomUnit(false));
    }

    /// <summary>
    /// Gives the block's coin pattern and weapon pickup back to their pools.
    /// </summary>
    public void OnPool()
    {
        if (coinPattern != null)
            LootPatternPool.instance.PoolObject(coinPattern.gameObject);
        if (weaponPickup != null)
            WeaponPickupPool.instance.PoolObject(weaponPickup.gameObject);
        coinPattern = weaponPickup = null;
    }

    /// <summary>
    /// Parents the pooled object to a loot point, which takes it out of its pool's container.
    /// </summary>
    private Transform PlaceLoot(Transform loot)
    {
        loot.SetParent(GetPoint(lootPointName));
        loot.localPosition = Vector3.zero;
        loot.gameObject.SetActive(true);
        return loot;
    }

    private Transform GetPoint(string groupName)
    {
        Transform group = transform.FindChild(groupName);
        return group.GetChild(Random.Range(0, group.childCount));
    }
}
