/*
 * Checks the in-stage HUD, the results panel and the game-over screen. Each test rides the first
 * stage with both car weapons switched off, then injects events directly: a collision, a score,
 * coins, a completed mission. Pressing B ends the stage, and after several seconds of simulated
 * time the panel labels, saved coin total and reward count are checked. Saved state from one ride
 * carries into a Retry within the same test, which is how the free gift is shown to be granted
 * only once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The HUD during the stage, the results panel and the game-over screen.
/// </summary>
public class ResultsTests
{
    /// <summary>
    /// The first stage ridden as from the map, its car unarmed so only the test scores.
    /// </summary>
    static void Ride()
    {
        // The weapons are switched off as soon as the Game scene loads. Once inactive,
        // GameObject.Find no longer sees them.
        TestGame.Ride();
        GameObject.Find("Laser").SetActive(false);
        GameObject.Find("TeslaCoil").SetActive(false);
    }

    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void TheHudCountsTheScoreUpShowsTheMultiplierAndTheClockAndFollowsTheCar()
    {
        Ride();
        TestGame.Run(2.5f);
        CanvasGroup hud = TestGame.Find<CarHUD>().GetComponent<CanvasGroup>();
        Assert.Equal(1f, hud.alpha);
        // A zombie's contact costs the car health and shows the blood, which fades out.
        VehicleHealth.Instance.GetComponentInChildren<EnemyDetector>().OnEnemyCollided();
        CanvasGroup blood = GameObject.Find("Blood").GetComponent<CanvasGroup>();
        // A tenth of a second after the hit the blood alpha is above 0.3, and 0.5 seconds later it
        // is nearly gone.
        TestGame.Run(0.1f);
        Assert.True(blood.alpha > 0.3f);
        TestGame.Run(0.5f);
        Assert.True(blood.alpha < 0.01f);
        UIManager.Instance.UpdateScore(1234);
        // After 2.5 seconds the score has counted up to 1234, its leading zeros sit in a separate
        // label, and the multiplier reads x2.
        TestGame.Run(2.5f);
        Assert.Equal("1234", Label("ScoreValue"));
        Assert.Equal("000", Label("ScoreZeros"));
        Assert.Equal("x2", Label("MultiplierValue"));
        // About 5.6 seconds into the stage the clock reads 02:54 or so, which shows it counts down
        // from three minutes.
        Assert.StartsWith("02:5", Label("AirstrikeTimer"));
        // Three more seconds drop the multiplier back to x1.
        TestGame.Run(3f);
        Assert.Equal("x1", Label("MultiplierValue"));
        Assert.Equal(1, UIManager.Instance.scoreMultiplier);

        // 100 damage wrecks the car, and 1.5 seconds later the HUD is fully transparent.
        VehicleHealth.Instance.DecreaseHealth(100);
        TestGame.Run(1.5f);
        Assert.Equal(0f, hud.alpha);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void TheResultsPayTheCoinsStampTheResultAndGiveTheFreeGiftOnlyOnce()
    {
        Ride();
        TestGame.Run(1f);
        // The first non-main mission is marked complete, so the results strike it and leave the
        // main mission unstruck.
        GameEventManager.Instance.MissionCompleted(GameManager.Instance.missionList.First(m => m.Category != "Main"));
        LootManager.Instance.AddCoins(7);
        UIManager.Instance.UpdateScore(500);
        Input.PressKey(KeyCode.B);
        TestGame.Run(10f);

        GameoverMissions[] missions = TestGame.Find<GameOverPanel>().GetComponentsInChildren<GameoverMissions>();
        Assert.Equal(new[] { "Kill 10 zombies", "Collect 5 coins" }, missions.Select(m => m.MissionText));
        Assert.Equal(new[] { 0f, 1f }, missions.Select(m => m.transform.Find("Strike").GetComponent<Image>().fillAmount));
        // The 7 coins picked up become 57 earned, paid into a wallet that started empty.
        Assert.Equal("57", Label("GoldEarned"));
        Assert.Equal(57, PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins);
        Assert.Equal("S U C C E S S", Label("Result"));
        Assert.True(GameObject.Find("ResultStar1") != null);
        Assert.Null(GameObject.Find("ResultStar2"));
        Assert.Equal(0.5f, GameObject.Find("ExpProgress").GetComponent<Image>().fillAmount, 2);
        Assert.Equal("500", Label("ResultScore"));
        Assert.Equal(1, RewardsManager.Instance.RewardCount);
        // The first finish grants one free reward and records the FreeGift key.
        Assert.True(PlayerPrefs.HasKey("FreeGift"));
        Actions.Click(GameObject.Find("CloseRewards"));
        Assert.Null(GameObject.Find("RewardCount"));

        // The same stage again: no second gift, and no ad button while ads cannot show.
        RewardsManager.Instance.RewardCount = 0;
        // Invoking onClick runs Retry's listeners directly. The reloaded stage needs its weapons
        // switched off again.
        GameObject.Find("Retry").GetComponent<Button>().onClick.Invoke();
        TestGame.Run(2f);
        GameObject.Find("Laser").SetActive(false);
        GameObject.Find("TeslaCoil").SetActive(false);
        LootManager.Instance.AddCoins(3);
        Input.PressKey(KeyCode.B);
        TestGame.Run(10f);
        Assert.Equal("3", Label("GoldEarned"));
        // The second run earns only its 3 coins, taking the wallet from 57 to 60.
        Assert.Equal(60, PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins);
        Assert.Equal(0, RewardsManager.Instance.RewardCount);
        Assert.Null(GameObject.Find("Promo"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void TheGameOverScreenFadesInCountsTheFourScoresUpAndNavigates()
    {
        Ride();
        TestGame.Run(1f);
        EnemyManager.Instance.killCounter = 12;
        LootManager.Instance.AddCoins(34);
        // The wallet is set to 66 so that the 34 coins earned bring it to exactly 100.
        PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins = 66;
        // The stage's end shows it with the results.
        Input.PressKey(KeyCode.B);
        TestGame.Run(9f);
        GameOverScreen screen = TestGame.Find<GameOverScreen>();
        // An overlay alpha near 0.75 after 9 seconds shows the fade-in has finished.
        Assert.Equal(0.75f, GameObject.Find("Overlay").GetComponent<Image>().color.a, 2);
        // The score and damage are the fixed values AnimateScores counts to.
        Assert.Equal(new[] { "200", "12", "11750", "34" }, new[] { "TotalScore", "KilledZombies", "TotalDamage", "CoinsCollected" }.Select(Label));
        Assert.True(GameObject.Find("ButtonsFader").GetComponent<CanvasGroup>().alpha > 0.9f);
        // The wallet, paid the stage's 34 coins, buys one reward but not eleven.
        Assert.True(GameObject.Find("OpenReward").GetComponent<Button>().IsInteractable());
        Assert.False(GameObject.Find("OfferReward").GetComponent<Button>().IsInteractable());

        // Navigate with a scene name switches scenes; two seconds cover the load.
        screen.Navigate("MainMenu");
        TestGame.Run(2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        TestGame.AssertNoErrors();
    }
}
