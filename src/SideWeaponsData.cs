using System.Collections.Generic;

/// <summary>
/// Saved stats of the side weapons by weapon name.
/// </summary>
public class SideWeaponsData
{
    public Dictionary<string, WeaponStats> SideWeapons { get; set; }

    /// <summary>
    /// Returns null for a weapon with no stats.
    /// </summary>
    public WeaponStats GetSideWeapon(string name)
    {
        WeaponStats stats;
        SideWeapons.TryGetValue(name, out stats);
        return stats;
    }
}
