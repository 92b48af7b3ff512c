/// <summary>
/// One zombie kind of a stage: its name and id with the values of its ZombieStats.
/// </summary>
public class ZombieData
{
    public string ZombieName { get; set; }
    public string ID { get; set; }
    public int SpawnRate { get; set; }
    public float Speed { get; set; }
    public float Health { get; set; }
}
