using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The stage: the city growing under the car, the clock and airstrike, the zombies, the car's
/// weapons and the obstacle cars.
/// </summary>
public class GameTests
{
    static void Ride(Action<StageData> edit = null) => TestGame.Ride(0, edit);

    static CityManager City => CityManager.Instance;

    [Fact]
    public void StageStartBuildsTheCityAndDrivingOnGrowsItAndPoolsWhatIsLeftBehind()
    {
        Ride(d => d.StageLength = 20);
        TestGame.Run(1f);
        Assert.Equal(WeatherType.Sunny, WeatherManager.Instance.currentWeather);
        CityBlock start = City.currentBlock;
        Assert.True(start.isBaseBlock);
        Assert.Equal(Vector3.zero, start.transform.position);
        Assert.Equal(3, City.blockList.Count);
        Assert.All(start.exitDirections.Values, v => Assert.InRange(v, 1, 5));
        Assert.Equal(start.exitDirections.Count, start.childBlocks.Count);
        Assert.IsType<RampageMission>(City.currentMission);
        Assert.Same(start, City.mainMissionBlock);
        Assert.True(City.blockList[1].isMissionBlock);
        Assert.True(VehicleHealth.Instance.Car.isStarted);
        Assert.Equal(20, EnemyManager.Instance.AllZombies.Count);

        CityBlock next = City.blockList[1], left = City.blockList[2];
        Actions.Drive(next.transform.position.x, next.transform.position.z);
        TestGame.Run(0.5f);
        Assert.Same(next, City.currentBlock);
        Assert.Equal(next.exitDirections.Count, next.childBlocks.Count);
        Assert.NotEmpty(next.childBlocks);
        Assert.DoesNotContain(City.blockList, b => b == left);
        Assert.False(left.gameObject.activeSelf);
        Assert.Same(BlockPool.instance.transform, left.transform.parent.parent);

        // Back and forth again: the block entered grows anew the blocks pooled from its exits.
        foreach (CityBlock b in new[] { start, next, start })
        {
            Actions.Drive(b.transform.position.x, b.transform.position.z);
            TestGame.Run(0.5f);
            Assert.Equal(b.exitDirections.Count, b.childBlocks.Count);
            Assert.All(b.GetExitTransforms(), t => Assert.True(t.GetComponent<InterSectionController>().exit.activeSelf));
        }

        // A slot reset while its pieces and waypoint are still under it opens a new exit.
        InterSectionController slot = start.GetExitTransforms()[0].GetComponent<InterSectionController>();
        slot.Reset();
        slot.OpenExit();
        Assert.True(slot.exit.activeSelf);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void TheClockRunsDownToTheAirstrikeThatEndsTheStage()
    {
        Ride(d => { d.TimeLimit = 0.25f; d.ZombiesCount = 6; });
        TestGame.Run(2.5f);
        Assert.Equal("00:12", GameObject.Find("AirstrikeTimer").GetComponent<UnityEngine.UI.Text>().text);
        TestGame.Run(3f);
        Assert.Equal(WeatherType.Airstrike, WeatherManager.Instance.currentWeather);
        Assert.True(VehicleHealth.Instance.isAlive);
        int killed = EnemyManager.Instance.killCounter;
        TestGame.Run(12f);
        Assert.True(EnemyManager.Instance.killCounter > killed);
        Assert.DoesNotContain(EnemyManager.Instance.AllZombies, z => z.gameObject.activeSelf && z.AI.lifeState == BreadcrumbAi.Ai.LIFE_STATE.IsAlive);
        Assert.False(VehicleHealth.Instance.isAlive);
        Assert.Equal(0f, TestGame.Find<CarHUD>().GetComponent<CanvasGroup>().alpha);
        Assert.True(UIManager.Instance.GameOver);
        TestGame.AssertNoErrors();
    }

    static BaseZombie[] Out => EnemyManager.Instance.AllZombies.Where(z => z.gameObject.activeSelf).ToArray();

    [Fact]
    public void ZombiesComeFromTheStageDataOutOfTheSpawnPointsFollowThePlayerAndDieByHits()
    {
        Ride(d => { d.ZombiesCount = 6; d.Zombies["Speedy"] = new ZombieStats { Speed = 6, Health = 60 }; });
        GameObject.Find("Laser").SetActive(false);
        GameObject.Find("TeslaCoil").SetActive(false);
        TestGame.Run(1.5f);
        Assert.Equal(new[] { 100f, 60f, 100f, 60f, 100f, 60f }, EnemyManager.Instance.AllZombies.Select(z => z.health));
        Assert.Equal(new[] { 3f, 6f, 3f, 6f, 3f, 6f }, EnemyManager.Instance.AllZombies.Select(z => z.AI.speed));
        int released = Out.Length;
        Assert.InRange(released, 1, 3);
        BaseZombie chaser = Out[0];
        float before = Vector3.Distance(chaser.transform.position, VehicleHealth.Instance.transform.position);
        TestGame.Run(1f);
        Assert.InRange(Out.Length, released, released + 3);
        Assert.True(Vector3.Distance(chaser.transform.position, VehicleHealth.Instance.transform.position) < before);

        CityBlock next = City.blockList[2];
        Actions.Drive(next.transform.position.x, next.transform.position.z);
        // Switched off and on, the block's spawn points let their zombies go, so they can be queued
        // again, and each runs one spawn loop; a zombie destroyed in the queue is passed over.
        SpawnPoint[] points = next.GetComponentsInChildren<SpawnPoint>();
        BaseZombie[] queued = points.SelectMany(p => p.zombieQueue.Cast<BaseZombie>()).ToArray();
        foreach (SpawnPoint p in points) { p.enabled = false; p.enabled = true; }
        foreach (BaseZombie z in queued) points[0].PushZombie(z);
        UnityEngine.Object.Destroy(queued[0].gameObject);
        TestGame.Run(1.1f);
        Assert.Single(queued, z => z.gameObject.activeSelf);
        TestGame.Run(2f);
        Assert.NotEmpty(Out);
        Assert.All(Out, z => Assert.InRange(Vector3.Distance(z.transform.position, next.transform.position), 0f, 30f));

        BaseZombie zombie = Out[0];
        GameObject killed = null;
        // The kill ends the stage, as a rampage's last one does.
        zombie.onEnemyKilled += go => { killed = go; UIManager.Instance.ShowGameOver(true); };
        LootManager.Instance.lootChance = 100f;
        int kills = EnemyManager.Instance.killCounter, coins = LootManager.Instance.coinsObtained;
        EnemyManager.Instance.HitZombie(zombie.gameObject, 30f, DamageType.Laser);
        Assert.Equal(zombie.AI.speed == 3f ? 70f : 30f, zombie.health);
        EnemyManager.Instance.HitZombie(zombie.gameObject, 100f, DamageType.Laser);
        Assert.Same(zombie.gameObject, killed);
        Assert.Equal(kills + 1, EnemyManager.Instance.killCounter);
        Assert.Equal(coins + 5, LootManager.Instance.coinsObtained);
        Assert.True(zombie.isQueued);
        EnemyManager.Instance.HitZombie(zombie.gameObject, 100f, DamageType.Laser);
        Assert.Equal(kills + 1, EnemyManager.Instance.killCounter);
        // The results show the score the HUD counted, the ending kill's points included.
        TestGame.Run(8f);
        Assert.Equal(GameObject.Find("ScoreValue").GetComponent<UnityEngine.UI.Text>().text, GameObject.Find("ResultScore").GetComponent<UnityEngine.UI.Text>().text);
        TestGame.AssertNoErrors();
    }

    /// <summary>
    /// A block's spawn limit stops its points after that many releases, counted anew for each limit.
    /// </summary>
    [Fact]
    public void ABlocksSpawnLimitStopsItsPointsAfterThatManyReleases()
    {
        Ride(d => d.ZombiesCount = 1);
        GameObject.Find("Laser").SetActive(false);
        GameObject.Find("TeslaCoil").SetActive(false);
        TestGame.Run(2f);
        CityBlock block = City.currentBlock;
        SpawnPoint point = block.GetComponentInChildren<SpawnPoint>();
        foreach (int limit in new[] { 1, 2 })
        {
            block.ToggleSpawningAtBlock(true, true);
            block.LimitZombieSpawning(limit);
            block.RespawnZombie(EnemyManager.Instance.AllZombies[0]);
            TestGame.Run(1.5f);
            Assert.Equal(limit == 2, point.canSpawn);
        }
        TestGame.AssertNoErrors();
    }

    /// <summary>
    /// One zombie standing 6 units ahead of the car and one behind a building, only the named
    /// weapon mounted ("both" keeps both); the first is hit only while the car runs.
    /// </summary>
    [Theory]
    [InlineData("Laser", "running", true)]
    [InlineData("TeslaCoil", "running", true)]
    [InlineData("both", "stopped", false)]
    [InlineData("both", "dead", false)]
    [InlineData("both", "over", false)]
    public void TheCarsWeaponsHitAZombieInRangeOnlyWhileTheCarRuns(string weapon, string state, bool hit)
    {
        Ride(d => d.ZombiesCount = 2);
        TestGame.Run(0.1f);
        foreach (string w in new[] { "Laser", "TeslaCoil" })
        {
            GameObject.Find(w).SetActive(weapon == "both" || weapon == w);
        }
        VehicleHealth.Instance.Car.isStarted = state != "stopped";
        VehicleHealth.Instance.isAlive = state != "dead";
        UIManager.Instance.GameOver = state == "over";
        BaseZombie zombie = EnemyManager.Instance.AllZombies[0];
        TestGame.Run(2f);
        zombie.AI.speed = 0f;
        zombie.transform.position = new Vector3(0f, 0f, 6f);
        // The other zombie, later in the scan, stands behind a building (layer 13).
        BaseZombie hidden = EnemyManager.Instance.AllZombies[1];
        hidden.AI.speed = 0f;
        hidden.transform.position = new Vector3(0f, 0f, -8f);
        GameObject building = new GameObject("Building") { layer = 13 };
        building.AddComponent<BoxCollider>().size = new Vector3(6f, 4f, 1f);
        building.transform.position = new Vector3(0f, 0f, -4f);
        TestGame.Run(2f);
        Assert.Equal(hit, zombie.health < 100f || EnemyManager.Instance.killCounter > 0);
        // Behind the building too, the zombie is out of sight and the laser beam goes off.
        zombie.transform.position = new Vector3(0f, 0f, -8f);
        TestGame.Run(0.5f);
        Assert.Null(GameObject.Find("Line"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void AnObstacleCarExplodesOnceHurtingTheZombiesAroundItForTheMultipliedScore()
    {
        Ride(d => d.ZombiesCount = 2);
        GameObject.Find("Laser").SetActive(false);
        GameObject.Find("TeslaCoil").SetActive(false);
        TestGame.Run(1f);
        for (int i = 0; i < 10 && Out.Length < 2; i++)
        {
            TestGame.Run(0.5f);
        }
        ObstacleCar car = UnityEngine.Object.FindObjectsOfType<ObstacleCar>().OrderBy(c => c.transform.position.magnitude).First();
        Vector3 at = car.transform.position;
        BaseZombie near = Out[0], far = Out[1];
        near.AI.speed = far.AI.speed = 0f;
        near.transform.position = at + new Vector3(3f, 0f, 0f);
        far.transform.position = at + new Vector3(-12f, 0f, 0f);
        UIManager.Instance.UpdateScore(400);
        TestGame.Run(0.1f);
        Assert.Equal(2, UIManager.Instance.scoreMultiplier);

        Actions.Drive(at.x, at.z);
        Assert.True(car.isDestroyed);
        Assert.Equal(1, EnemyManager.Instance.killCounter);
        Assert.Equal(100f, far.health);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == "WorldText" && t.text == "1000");
        Actions.Drive(0f, 0f);
        Actions.Drive(at.x, at.z);
        TestGame.Run(5f);
        Assert.Equal("1600", GameObject.Find("ScoreValue").GetComponent<UnityEngine.UI.Text>().text);

        car.ResetState();
        Actions.Drive(0f, 0f);
        Actions.Drive(at.x, at.z);
        Assert.True(car.isDestroyed);
        TestGame.Run(3f);
        Assert.NotEqual("1600", GameObject.Find("ScoreValue").GetComponent<UnityEngine.UI.Text>().text);
        TestGame.AssertNoErrors();
    }

    /// <summary>
    /// Without the map's StageDataHolder the scene reads its own test stage (the first stage).
    /// </summary>
    [Fact]
    public void TheGameSceneLoadedWithoutTheMapStartsItsTestStage()
    {
        TestGame.Start("Loader");
        TestGame.Run(15f);
        UnityEngine.Object.DestroyImmediate(StageDataHolder.Instance.gameObject);
        // As when the Game scene is opened on its own: no holder was ever made.
        StageDataHolder.Instance = null;
        Engine.LoadScene("Game");
        TestGame.Run(0.1f);
        Assert.Equal(new[] { "Rampage", "Coins" }, GameManager.Instance.inGameMissions.Select(m => m.missionData.MissionType));
        Assert.Equal(20, EnemyManager.Instance.AllZombies.Count(z => z.health == 100f && z.AI.speed == 3f));
        // Its results pay the coins and give the first success's free gift all the same.
        LootManager.Instance.AddCoins(7);
        Input.PressKey(KeyCode.B);
        TestGame.Run(10f);
        Assert.Equal(7, PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins);
        Assert.True(PlayerPrefs.HasKey("FreeGift"));
        TestGame.AssertNoErrors();
    }
}
