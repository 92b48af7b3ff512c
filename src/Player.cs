/// <summary>
/// Aggregates the saved player state. The constructor creates the currency, car, unlockables,
/// achievements and stage progress objects. PlayerInfo stays null until assigned, and the members
/// inside UnlockablesData and Achievements start null.
/// </summary>
public class PlayerData
{
	public PlayerData()
    {
        CurrencyData = new CurrencyData();
        CarData = new CarData();
        UnlockablesData = new UnlockablesData();
        Achievements = new Achievements();
        StageProgress = new StageProgress();
    }
	
	public PlayerInfo PlayerInfo { get; set; }
	public CurrencyData CurrencyData { get; set; }
	public CarData CarData { get; set; }
	public UnlockablesData UnlockablesData { get; set; }
	public Achievements Achievements { get; set; }
    public StageProgress StageProgress { get; set; }
}

public class PlayerInfo
{
	public PlayerInfo() { }
		
	public string PlayerName { get; set; }
	public int Score { get; set; }
	public string RankName { get; set; }
}
