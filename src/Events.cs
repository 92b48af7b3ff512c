/*
 * Declares the delegate types used as callbacks for zombie, block, path, weapon and scene events,
 * and a single shared Events object whose Execute method passes a bonus event's amount and
 * currency type to CurrencyManager.
 */
using UnityEngine;

public delegate void ZombieSpawned();
public delegate void onEnemyKilled(GameObject go);
public delegate void onCoinPickup();

public delegate void OnBlockPooled();
public delegate void OnBlockRemoved(CityBlock blockRemoved);
public delegate void OnWaypointPassed();
public delegate void OnLaserDone();
public delegate void OnWeaponPickedUp();
public delegate void OnLauncherReloaded();
public delegate void OnSceneLoad(string sceneName);

public delegate void PlayerEnteredBlock(CityBlock block);
public delegate void PlayerExitedBlock(CityBlock block);

public delegate void PlayerEnteredMissionBlock(CityBlock block);
public delegate void PlayerExitedMissionBlock(CityBlock block);

/// <summary>
/// Carries the exit directions found closed, the block that was checked and the PathChecker that
/// checked it.
/// </summary>
public delegate void PathHasBeenChecked(System.Collections.Generic.List<ExitDirection> closedBlocks ,CityBlock block, PathChecker pc);
public delegate void OnBLockDetected(ExitDirection direction);

public delegate void BlockHasBeenSet(CityBlock block);

/// <summary>
/// Runs game events: a currency bonus is paid into the player's wallet.
/// </summary>
public class Events
{
    /// <summary>
    /// Created once, when the class is first used. The class holds no state, so every caller shares
    /// this one instance.
    /// </summary>
    public static readonly Events Instance = new Events();

    public void Execute(BonusCurrencyEvent e)
    {
        CurrencyManager.RewardPlayer(e.amount, e.currencyType);
    }
}
