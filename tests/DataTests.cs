using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class DataTests
{
    static PlayerData Data => PlayerPrefsManager.Instance.PlayerData;

    [Fact]
    public void CoinsProgressAndWeaponStatsLastBetweenRuns()
    {
        TestGame.Start("Loader");
        CurrencyManager.RewardPlayer(300, CurrencyType.Coins);
        // A negative reward takes coins away: 300 then -50 leaves the 250 checked after the
        // reload.
        CurrencyManager.RewardPlayer(-50, CurrencyType.Coins);
        CurrencyManager.RewardPlayer(4, CurrencyType.Diamonds);
        Data.StageProgress.Progress["Harbor"] = new StageProgressData { Name = "Harbor", IsCompleted = true, StarCount = 2 };
        PlayerPrefsManager.Instance.WeaponData.GetWeapon("Laser").Damage = 15;
        TestGame.Run(0.1f);

        // The next run reads the same prefs file.
        Engine.Reset(PlayerPrefs.FilePath);
        Assert.Equal(250, CurrencyManager.GetPlayerCurrencyAmount(CurrencyType.Coins));
        Assert.Equal(4, CurrencyManager.GetPlayerCurrencyAmount(CurrencyType.Diamonds));
        Assert.Equal(2, Data.StageProgress.Progress["Harbor"].StarCount);
        Assert.Equal(15, PlayerPrefsManager.Instance.WeaponData.GetWeapon("Laser").Damage);
        // Gatling damage and the max score are never set in this test, so they come through as the
        // game's own defaults.
        Assert.Equal(10, PlayerPrefsManager.Instance.SideWeaponsData.GetSideWeapon("Gatling").Damage);
        Assert.Equal(10000, PlayerPrefsManager.Instance.Rankings.GetMaxScore());
        TestGame.AssertNoErrors();
    }

    [Theory]
    [InlineData(999, 1, "ROOKIE", "SURVIVOR", 1000)]
    [InlineData(1000, 2, "SURVIVOR", "HUNTER", 3000)]
    [InlineData(12000, 5, "LEGEND", "", 0)]
    public void RankingsFollowThePointThresholds(int score, int level, string title, string next, int target)
    {
        TestGame.Start("Loader");
        Rankings rankings = PlayerPrefsManager.Instance.Rankings;
        Assert.Equal("Lvl. " + level + " " + title, rankings.GetPlayerRank(score));
        Transform bar = TestGame.Find<OnScreenManager>().transform.Find("NavigationBar");
        Assert.Equal(title, bar.Find("Rank").GetComponent<Text>().text);
        Assert.Equal("Lvl:" + level, bar.Find("Level").GetComponent<Text>().text);
        Assert.Equal(next, rankings.GetNextRank(score));
        Assert.Equal(target, rankings.GetTargetPoint(score));
    }

    [Fact]
    public void AnAchievementTierPaysItsRewardOnce()
    {
        TestGame.Start();
        var kills = new AchievementData
        {
            AchievementCurrencyType = CurrencyType.Coins,
            Progress = new List<AchievementProgress>
            {
                new AchievementProgress { RequiredCount = 1, Reward = 10 },
                new AchievementProgress { RequiredCount = 3, Reward = 20 },
            },
        };
        // Coins start at 0 in a fresh game, so the first tier's 10 is the whole balance.
        kills.IncrementCount();
        Assert.Equal(10, Data.CurrencyData.Coins);
        Assert.False(kills.IsCompleted());
        // Four more increments take the count to 5: the second tier adds its 20 once on reaching 3
        // and nothing after, so coins stop at 30.
        for (int i = 0; i < 4; i++) kills.IncrementCount();
        Assert.Equal(30, Data.CurrencyData.Coins);
        Assert.True(kills.IsCompleted());
    }

    [Fact]
    public void LockedItemsGetTheLockMaterialUntilUnlocked()
    {
        TestGame.Start();
        Material lockMat = Mat("Lock"), paint = Mat("Paint");
        Lock shelf = Set(Make<Lock>("Weapons", null), "lockMaterial", lockMat);
        shelf.type = UnlockablesType.Weapons;
        // The child made with each item is the extra object that is hidden while the item is
        // locked.
        MeshRenderer Item(string name)
        {
            MeshRenderer mesh = Make<MeshRenderer>(name, shelf.transform, typeof(LockRenderer));
            mesh.material = paint;
            Set(mesh.GetComponent<LockRenderer>(), "meshRenderers", new List<MeshRenderer> { mesh }, "gameObjects", new List<GameObject> { Make(name + "Extra", mesh.transform) });
            return mesh;
        }
        MeshRenderer gatling = Item("Gatling"), laser = Item("Laser");

        shelf.Initialize();
        Assert.Same(paint, gatling.material);
        Assert.True(gatling.transform.GetChild(0).gameObject.activeSelf);
        Assert.Same(lockMat, laser.material);
        Assert.False(laser.transform.GetChild(0).gameObject.activeSelf);
        // The padded name still unlocks Laser, so names are matched without their surrounding
        // spaces.
        shelf.Unlock(" Laser ");
        Assert.Same(paint, laser.material);
        Assert.True(laser.transform.GetChild(0).gameObject.activeSelf);
    }

    [Theory]
    [InlineData("Gatling", UnlockablesType.Weapons, true)]
    [InlineData("Laser", UnlockablesType.Weapons, false)]
    [InlineData("Gatling", UnlockablesType.SideWeapons, true)]
    [InlineData("Sunny", UnlockablesType.Weather, true)]
    [InlineData("Normal", UnlockablesType.Zombies, true)]
    [InlineData("Gatling", UnlockablesType.Cars, false)]
    [InlineData("Gatling", UnlockablesType.Gold, false)]
    public void LockManagerLooksInTheListOfTheItemsType(string name, UnlockablesType type, bool unlocked)
    {
        TestGame.Start();
        Assert.Equal(unlocked, LockManager.IsUnlocked(name, type));
    }

    [Fact]
    public void TheTutorialCsvBecomesTipsByIndex()
    {
        TestGame.Start();
        TutorialDataManager tutorials = CSVParser.ParseCSVFile<TutorialDataManager>("TutorialData", "TutorialList");
        TutorialData tip = tutorials.GetTutorialByIndex(1);
        Assert.Equal("WEAPONS", tip.Title);
        Assert.Equal("Your mounted weapons fire by themselves at zombies in range.", tip.TipText);
        Assert.Equal("Weapons", tip.Icon);
        Assert.Equal(4, tutorials.TutorialList.Count);
    }

    /// <summary>
    /// The property names match the CSV header cells.
    /// </summary>
    public class Loot
    {
        public string ID { get; set; }
        public int Amount { get; set; }
        public string[] Colours { get; set; }
    }

    [Fact]
    public void CsvQuotesTheListedColumnsKeepsNumbersAndSplitsBracedCells()
    {
        TestGame.Start();
        Resources.Register("Loot", new TextAsset("ID,Amount,Colours\n007,25,{red/ blue}\n8,3,{green}"));
        List<Loot> loot = CSVParser.ParseCSVFile<Dictionary<string, List<Loot>>>("Loot", "Items")["Items"];
        // ID is a string property, so 007 keeps its leading zeros; the braced cell splits on '/'
        // and the space after the slash is dropped.
        Assert.Equal("007", loot[0].ID);
        Assert.Equal(25, loot[0].Amount);
        Assert.Equal(new[] { "red", "blue" }, loot[0].Colours);
        Assert.Equal(new[] { "green" }, loot[1].Colours);
    }

    [Fact]
    public void LightmapLinkRelinksRenderersToTheRebuiltSortedList()
    {
        TestGame.Start();
        Texture2D lm0 = new Texture2D(2, 2) { name = "LM0" }, lm1 = new Texture2D(2, 2) { name = "LM1" }, lm2 = new Texture2D(2, 2) { name = "LM2" };
        Resources.Register("Maps/LM0", lm0);
        Resources.Register("Maps/LM1", lm1);
        // LM2 is not under Resources: its renderer is left unlinked and the rest still relink.
        LightmapSettings.lightmaps = new[] { new LightmapData { lightmapFar = lm0 }, new LightmapData { lightmapFar = lm1 }, new LightmapData { lightmapFar = lm2 } };
        LightmapLink link = Make<LightmapLink>("Block", null);
        link.staticPath = "Assets/Resources/Maps/";
        MeshRenderer wall = Make<MeshRenderer>("Wall", link.transform), roof = Make<MeshRenderer>("Roof", link.transform), door = Make<MeshRenderer>("Door", link.transform);
        door.lightmapIndex = 2;
        wall.lightmapIndex = 1;
        // The wall's offset is reset below, so the later check shows BindInfo restores the saved
        // value.
        wall.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0f, 0.5f);
        roof.lightmapIndex = 0;
        link.SaveInfo(link.transform);

        // As in another scene: no lightmaps loaded and the renderers unlinked.
        LightmapSettings.lightmaps = new LightmapData[0];
        wall.lightmapIndex = roof.lightmapIndex = door.lightmapIndex = -1;
        wall.lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        link.BindInfo();
        // Only the two maps found under staticPath come back, in name order, so wall and roof get
        // their saved indices again and the door stays at -1.
        Assert.Equal(new[] { "LM0", "LM1" }, LightmapSettings.lightmaps.Select(d => d.lightmapFar.name));
        Assert.Equal(1, wall.lightmapIndex);
        Assert.Equal(0, roof.lightmapIndex);
        Assert.Equal(-1, door.lightmapIndex);
        Assert.Equal(new Vector4(0.5f, 0.5f, 0f, 0.5f), wall.lightmapScaleOffset);

        link.ClearData(link.transform);
        Assert.Empty(link.GetComponentsInChildren<ValsaNor.LightmapInfo>());
    }

    [Fact]
    public void PriorityQueueGivesTheSmallestFirst()
    {
        var queue = new PriorityQueue<int>();
        foreach (int n in new[] { 5, 3, 8, 1, 9, 2 }) queue.Enqueue(n);
        // ToString lists the heap in array order, not sorted: each parent is smaller than its
        // children, so 3 and 2 sit under 1, 5 and 9 under 3, 8 under 2.
        Assert.Equal("1 3 2 5 9 8 count = 6", queue.ToString());
        Assert.True(queue.IsConsistent());
        Assert.Equal(1, queue.Peek());
        var order = new List<int>();
        while (queue.Count() > 0) order.Add(queue.Dequeue());
        Assert.Equal(new[] { 1, 2, 3, 5, 8, 9 }, order);
    }

    [Fact]
    public void IsConsistentFindsAParentLargerThanAChild()
    {
        var queue = new PriorityQueue<int>();
        foreach (int n in new[] { 4, 6, 7 }) queue.Enqueue(n);
        // In 4 6 7, putting 1 below the root 4 breaks the order from a child's side; the second
        // case restores it and breaks it from the root instead, 7 over 6.
        queue.Data[2] = 1;
        Assert.False(queue.IsConsistent());
        queue.Data[2] = 7;
        queue.Data[0] = 7;
        Assert.False(queue.IsConsistent());
    }
}
