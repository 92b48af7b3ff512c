/// <summary>
/// Answers whether an item is in the player's saved unlocked lists.
/// </summary>
public static class LockManager
{
    public static bool IsUnlocked(string name, UnlockablesType type)
    {
        UnlockablesData data = PlayerPrefsManager.Instance.PlayerData.UnlockablesData;
        switch (type)
        {
            case UnlockablesType.Cars:
                return data.Cars.UnlockedCarList.Contains(name);
            case UnlockablesType.Weather:
                return data.Weathers.UnlockedWeatherList.Contains(name);
            case UnlockablesType.Zombies:
                return data.Zombies.UnlockedZombiesList.Contains(name);
            case UnlockablesType.Weapons:
                return data.Weapons.UnlockedWeaponsList.Contains(name);
            case UnlockablesType.SideWeapons:
                return data.SideWeapons.UnlockedSideWeaponsList.Contains(name);
            default:
                // Gold is a currency, never an item to unlock.
                return false;
        }
    }
}
