/// <summary>
/// Declares the shared enumerations for cameras, menus, popups, weapons and their slots, damage,
/// loot, weather, zombies, unlocks, upgrade attributes, difficulty, missions, exits and audio; no
/// member is given an explicit value, so each member's integer is its position in the list,
/// starting at zero.
/// </summary>
public enum CameraType {
	RotatingCamera,
	WeaponCamera
}

public enum MainMenuType {
	None,
	Car,
	Weapon,
}

public enum PopupType {
	Ok,
	YesNo,
	MultiOption
}

public enum MainWeaponType{
	Laser,
	MissileLauncher,
	Gatling,
	TeslaCoil,
	Flamethrower,
	Gravity
}

/// <summary>
/// The order differs from MainWeaponType, so the two cannot be converted by integer value: Gatling
/// is 0 here but 2 there.
/// </summary>
public enum SideWeaponType {
	Gatling,
	Flamethrower,
	MissileLauncher,
	none
}

public enum WheelWeaponType {
	none,
	Cutter,
	Shredder,
	Spikes
}

public enum WeaponSlotType {
	PrimaryWeapon,
	SideWeapon,
	WheelWeapon
}

/// <summary>
/// The first six members match MainWeaponType in name and order, so their integers agree (Laser is
/// 0, Gravity is 5). Car and Suicide follow as 6 and 7.
/// </summary>
public enum DamageType {
	Laser,
	MissileLauncher,
	Gatling,
	TeslaCoil,
	Flamethrower,
	Gravity,
	Car,
	Suicide
}

public enum LootType
{
	Coin,
	Health
}

public enum CarWeaponsSlotType
{
	OneSlot,
	TwoSlot,
	ThreeSlot,
}

public enum WeatherType {
	Sunny,
	Clear,
	Foggy,
	Night,
	Airstrike,
	RandomWeather
}

public enum ZombieType {
	Normal,
	Speedy,
	Brute,
	Suicide,
	Ranged,
	Wanderer,
	All,
	Boss
}

public enum DayType
{
	Day,
	Evening
}

public enum UnlockablesType
{
	Cars,
	Weather,
	Zombies,
	Weapons,
	SideWeapons,
	Gold
}

public enum UnlockType
{
	Car,
	Weather,
	Zombies
}

public enum WeaponAttributes {
	Delay,
	Range,
	Damage
}

public enum VehicleAttributes {
	Health,
	Defense,
	Speed
}

public enum ZombieCityDifficulty {
	Easy,
	Normal,
	Hard
}

public enum BlockEventType {
	Currency,
	Unlock,
	Boss
}

public enum ZombieCityMissionType{
	Rescue,
	Defend,
	Rampage,
	Delivery,
	Coins,
	Diamonds,
	Ramp,
	Boss,
	Drive,
	Braking,
	Multiplier,
	WeaponPickup,
	Endless,
}

public enum ExitDirection {
	North,
	South,
	East,
	West
}

public enum AudioClipType{
	BGM,
	SFX
}
