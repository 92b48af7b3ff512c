/// <summary>
/// Stores the chosen car and its weapon, wheel and color selections as strings.
/// </summary>
public class CarData
{
	public CarData() { }
	
	public string CarName { get; set; }
	public string CurrentPrimaryWeapon { get; set; }
	public string CurrentSideWeapon { get; set; }
	public string CurrentWheel { get; set; }
	public string CarColor { get; set; }
}
