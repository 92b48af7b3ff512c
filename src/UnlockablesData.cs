/*
 * Groups unlocked item names by category: cars, weathers, zombies, primary weapons and side
 * weapons, each wrapped in its own class that holds a List<string>. No constructor creates a
 * wrapper or list, so each starts null until set.
 */
using System.Collections.Generic;

public class UnlockablesData
{
	public UnlockablesData() { }
	
	public UnlockedCar Cars { get; set; }
	public UnlockedWeather Weathers { get; set; }
	public UnlockedZombie Zombies { get; set; }
	public UnlockedWeapons Weapons { get; set; }
	public UnlockedSideWeapons SideWeapons { get; set; }
}

public class UnlockedCar
{
    public UnlockedCar() { }

    public List<string> UnlockedCarList { get; set; }
}

public class UnlockedSideWeapons
{
    public UnlockedSideWeapons() { }

    public List<string> UnlockedSideWeaponsList { get; set; }
}

public class UnlockedWeapons
{
    public UnlockedWeapons() { }

    public List<string> UnlockedWeaponsList { get; set; }
}

public class UnlockedWeather
{
    public UnlockedWeather() { }

    public List<string> UnlockedWeatherList { get; set; }
}

public class UnlockedZombie
{
    public UnlockedZombie() { }

    public List<string> UnlockedZombiesList { get; set; }
}
