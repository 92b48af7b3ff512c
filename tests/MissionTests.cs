using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The stage's missions and pickups, played in the Game scene with the stage picked as Ride hands it over.
/// </summary>
public class MissionTests
{
    // Stages in src/Resources/Stages.json: 0 Rampage + Coins, 1 Defend + Ramp, 2 Rescue + Rampage, 3 Endless.
    static T Play<T>(int stage) where T : Component
    {
        TestGame.Ride(stage);
        TestGame.Run(1f);
        return TestGame.Find<T>();
    }

    static void DriveTo(Component c) => Actions.Drive(c.transform.position.x, c.transform.position.z);

    static string Label(BaseMission m) => m.missionSign.GetComponent<Text>().text;

    static bool Shown(string text) => Object.FindObjectsOfType<Text>().Any(t => t.enabled && t.text == text);

    // The coin mission waits on a block beside the car's; the car drives just into that block.
    static CoinCollector StartCoins()
    {
        CoinCollector coins = Play<CoinCollector>(0);
        Vector3 edge = CityManager.Instance.blockList.First(b => b.blockMission == coins).transform.position.normalized * 32f;
        Actions.Drive(edge.x, edge.z);
        return coins;
    }

    [Fact]
    public void CoinMissionCountsCoinsPickedUpToItsTarget()
    {
        CoinCollector coins = StartCoins();
        MissionSign sign = coins.missionSign;
        Assert.Equal("Collect 5 coins (0/5) ", Label(coins));
        Transform[] before = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Coin").ToArray();
        // The car drives to the nearest coin left until the mission ends.
        for (int i = 0; i < 10 && coins.gameObject.activeSelf; i++)
        {
            Vector3 car = VehicleHealth.Instance.transform.position;
            DriveTo(Object.FindObjectsOfType<Transform>().Where(t => t.name == "Coin").OrderBy(t => (t.position - car).sqrMagnitude).First());
        }
        Assert.Equal("Collect 5 coins (5/5) ", sign.GetComponent<Text>().text);
        // Each coin counts once, though more than one of the car's colliders touch it.
        Assert.Equal(5, before.Count(t => !t.gameObject.activeSelf));
        Assert.False(coins.gameObject.activeSelf);
        Assert.Contains("Collect 5 coins", UIManager.Instance.FinishedMissions);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void CoinMissionRunningOutOfTimeFails()
    {
        CoinCollector coins = StartCoins();
        MissionSign sign = coins.missionSign;
        TestGame.Run(58.5f);
        Assert.True(coins.gameObject.activeSelf);
        TestGame.Run(2f);
        Assert.False(coins.gameObject.activeSelf || sign.gameObject.activeSelf);
        Assert.True(Shown("MISSION FAILED"));
        Assert.DoesNotContain("Collect 5 coins", UIManager.Instance.FinishedMissions);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void RampageCountsKillsToItsTargetAndSwarmsThePlayer()
    {
        RampageMission rampage = Play<RampageMission>(0);
        MissionSign sign = rampage.missionSign;
        Assert.Equal("Kill Zombies: (0/10) ", Label(rampage));
        // A main rampage sends every zombie at the car, even one far beyond its follow range.
        TestGame.Run(3f);
        BaseZombie far = EnemyManager.Instance.AllZombies.First(z => z.gameObject.activeSelf);
        far.transform.position = new Vector3(0f, 0f, 100f);
        TestGame.Run(1f);
        Assert.True(far.transform.position.z < 99f);

        TestGame.Run(40f);
        Assert.Equal("Kill Zombies:(10/10) ", sign.GetComponent<Text>().text);
        Assert.False(rampage.gameObject.activeSelf);
        Assert.Contains("Kill 10 zombies", UIManager.Instance.FinishedMissions);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void DefendPointShowsOneModelAndFallsToZombiesWithANuke()
    {
        DefendMission defend = Play<DefendMission>(1);
        int ends = 0;
        defend.OnFinished += s => ends++;
        Assert.Single(defend.transform.Find("Models").Cast<Transform>(), m => m.gameObject.activeSelf);
        Assert.All(EnemyManager.Instance.AllZombies, z => Assert.Equal(defend.transform, z.AI.trueTarget));
        Assert.StartsWith("Defend the point: (29", Label(defend));
        // Its world label has expanded to fit "Defend".
        Assert.Equal(12f, ((RectTransform)defend.uiIndicator.transform.Find("TextHolder")).sizeDelta.x);
        // Hidden and shown again on screen, or seen again while it collapses, it expands anew.
        WorldUIIndicator indicator = defend.uiIndicator;
        indicator.Show(false);
        TestGame.Run(0.2f);
        indicator.Show(true);
        TestGame.Run(1.5f);
        Assert.Equal(12f, ((RectTransform)indicator.transform.Find("TextHolder")).sizeDelta.x);
        indicator.GetComponent<Renderer>().enabled = false;
        TestGame.Run(0.2f);
        indicator.GetComponent<Renderer>().enabled = true;
        TestGame.Run(1.5f);
        Assert.Equal(10f, ((RectTransform)indicator.transform.Find("Line")).sizeDelta.x);

        // Zombies reach the point: the HP bar shows what is left of the 100 health.
        Transform hp = defend.transform.Find("HpBar");
        for (int i = 0; i < 20 && !hp.gameObject.activeSelf; i++) TestGame.Run(0.5f);
        Assert.InRange(hp.GetChild(0).localScale.x, 0.5f, 0.99f);

        ParticleSystem nuke = null;
        for (int i = 0; i < 60 && nuke == null; i++)
        {
            TestGame.Run(0.5f);
            nuke = defend.GetComponentsInChildren<ParticleSystem>().FirstOrDefault(p => p.name == "Nuke" && p.isPlaying);
        }
        Assert.NotNull(nuke);
        Assert.True(hp.GetChild(0).localScale.x <= 0f);
        string label = Label(defend);
        TestGame.Run(2f);
        Assert.Equal(label, Label(defend));
        Assert.Empty(UIManager.Instance.FinishedMissions);
        // Hits after the fall fail it no more.
        Assert.Equal(1, ends);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void EndlessRaisesTheDifficultyEveryThirtySecondsTimesTheLevel()
    {
        Play<EndlessMission>(3);
        float loot = LootManager.Instance.lootChance;
        BaseZombie zombie = EnemyManager.Instance.AllZombies[0];
        float speed = zombie.AI.speed;

        TestGame.Run(30f);
        Assert.True(Shown("25 gold rewarded"));
        Assert.True(Shown("ZOMBIES INCOMING"));
        Assert.Equal(loot + 3f, LootManager.Instance.lootChance);
        Assert.Equal(speed * 1.3f, zombie.AI.speed, 3);

        TestGame.Run(30f);
        Assert.True(Shown("50 gold rewarded"));
        Assert.Equal(loot + 6f, LootManager.Instance.lootChance);
        Assert.Equal(speed * 1.3f * 1.3f, zombie.AI.speed, 3);

        // Once the stage deinitializes its missions, no swarm sends the zombies any more.
        GameManager.Instance.DeinitializeMissions();
        BaseZombie far = EnemyManager.Instance.AllZombies.First(z => z.gameObject.activeSelf);
        far.AI.TargetPlayer(false, null);
        far.transform.position = new Vector3(0f, 0f, 100f);
        TestGame.Run(16f);
        Assert.Equal(100f, far.transform.position.z);
        TestGame.AssertNoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RampCountsOnlyALandingWithinASecondOfTheChecker(bool landInTime)
    {
        RampMission ramp = Play<RampMission>(1);
        bool? result = null;
        ramp.OnFinished += s => result = s;
        Vector3 p = ramp.transform.position;
        // Round the ramp, then over its checker 10 units before it.
        Actions.Drive(0f, p.z - 16f);
        Actions.Drive(p.x, p.z - 16f);
        Actions.Drive(p.x, p.z - 8f);
        if (!landInTime) TestGame.Run(1.1f);
        Actions.Drive(p.x, p.z);
        TestGame.Run(0.1f);
        Assert.Equal(landInTime, result);
        Assert.Equal(landInTime, UIManager.Instance.FinishedMissions.Contains("Jump the ramp"));
        Assert.Equal(!landInTime, Shown("MISSION FAILED"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void RescueDeliversToPointsOnOtherBlocksAndEndsTheStage()
    {
        DeliverMission rescue = Play<DeliverMission>(2);
        Assert.True(Shown("Get the packages."));
        DriveTo(rescue);
        TestGame.Run(0.5f);
        // The giver stays at the mission; the others wait on other blocks.
        var points = Object.FindObjectsOfType<DeliverCollision>().Where(d => (d.transform.position - rescue.transform.position).magnitude > 30f).ToList();
        Assert.InRange(points.Count, 2, 4);
        Assert.StartsWith("Deliver the survivors 0/" + points.Count + " (99", Label(rescue));

        // Each delivery moves the indicator to a point still waiting; the last one ends the stage.
        for (int i = 0; i < points.Count; i++)
        {
            Vector3 next = rescue.uiIndicator.transform.position;
            Assert.Contains(points, d => (d.transform.position - next).magnitude < 0.1f);
            Actions.Drive(next.x, next.z);
            TestGame.Run(0.1f);
        }
        Assert.Contains("Deliver the survivors", UIManager.Instance.FinishedMissions);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void RescueRunningOutOfTimeStopsTheCarAndFails()
    {
        DeliverMission rescue = Play<DeliverMission>(2);
        DriveTo(rescue);
        // Repaired now and then, so the zombies do not wreck the waiting car first.
        for (int i = 0; i < 20; i++)
        {
            VehicleHealth.Instance.ResetHealth();
            TestGame.Run(4.9f);
        }
        Assert.True(VehicleHealth.Instance.Car.isStarted);
        TestGame.Run(2f);
        Assert.False(VehicleHealth.Instance.Car.isStarted);
        Assert.True(Shown("YOU MESSED UP!"));
        Assert.Empty(UIManager.Instance.FinishedMissions);
        // Started again, no survivor of the failed run is left standing.
        rescue.gameObject.SetActive(false);
        rescue.gameObject.SetActive(true);
        Assert.Empty(Object.FindObjectsOfType<DeliverCollision>());
        TestGame.AssertNoErrors();
    }

    // A pickup from the city's pool, put on the road east of the car.
    static Transform Pickup(string name)
    {
        Transform pickup = WeaponPickupPool.instance.GetUnit(name, false);
        pickup.position = new Vector3(8f, 0f, 0f);
        pickup.gameObject.SetActive(true);
        return pickup;
    }

    [Fact]
    public void CurrencyPickupPaysAfterAStayAndLeavingEarlyStartsOver()
    {
        Play<GameManager>(0);
        int coins = CurrencyManager.GetPlayerCurrencyAmount(CurrencyType.Coins);
        Transform pickup = Pickup("CoinPickup");
        Actions.Drive(8f, 0f);
        TestGame.Run(3f);
        Actions.Drive(0f, 0f);
        Actions.Drive(8f, 0f);
        TestGame.Run(3f);
        Assert.Equal(coins, CurrencyManager.GetPlayerCurrencyAmount(CurrencyType.Coins));
        Assert.True(pickup.gameObject.activeSelf);

        TestGame.Run(1.6f);
        Assert.Equal(coins + 50, CurrencyManager.GetPlayerCurrencyAmount(CurrencyType.Coins));
        Assert.False(pickup.gameObject.activeSelf);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void RepairPickupRestoresTheCarAndIsRemoved()
    {
        Play<GameManager>(0);
        VehicleHealth.Instance.DecreaseHealth(40);
        Transform pickup = Pickup("RepairPickup");
        Actions.Drive(8f, 0f);
        TestGame.Run(4.6f);
        Assert.True(pickup == null);
        // 70 more would wreck the car had it kept its earlier damage.
        VehicleHealth.Instance.DecreaseHealth(70);
        Assert.True(VehicleHealth.Instance.isAlive);
        TestGame.AssertNoErrors();
    }
}
