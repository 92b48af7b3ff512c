using System.Collections.Generic;

/// <summary>
/// Saved stats of the main weapons by weapon name.
/// </summary>
public class WeaponData
{
    public Dictionary<string, WeaponStats> Weapons { get; set; }

    /// <summary>
    /// Returns null for a weapon with no stats.
    /// </summary>
    public WeaponStats GetWeapon(string name)
    {
        WeaponStats stats;
        Weapons.TryGetValue(name, out stats);
        return stats;
    }
}
