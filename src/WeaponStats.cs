/// <summary>
/// Upgrade values of one weapon: Delay in hundredths of a second added to the fire rate, Damage and
/// Range in tenths of the weapon's own values (10 keeps them).
/// </summary>
public class WeaponStats
{
    public float Delay { get; set; }
    public float Range { get; set; }
    public float Damage { get; set; }
}
