/*
 * Drives the menu scenes end to end. ToMenu boots a fresh run through the Loader scene, and may
 * first seed completed stages into saved progress so the map reads them. ToGame goes on from there
 * through Play, the first stage and Ride into the Game scene. Each test clicks objects found by
 * name, advances simulated time with TestGame.Run, and then checks labels, scene names and saved
 * preferences. Each test ends with AssertNoErrors, which fails on any line starting with "Error:"
 * written to standard output since Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // Boots through the Loader (its kept objects) to the menu; progress may be saved first.
    static void ToMenu(params string[] completed)
    {
        // Seeding has to come after Start and before the Loader loads. Start deletes the prefs
        // file and nulls static fields, so anything written earlier would be lost.
        TestGame.Start();
        foreach (string stage in completed)
        {
            // Each name becomes a completed, one-star entry. The indexer replaces existing
            // entries, so a name given twice simply overwrites itself.
            Progress()[stage] = new StageProgressData { Name = stage, IsCompleted = true, StarCount = 1 };
        }
        Engine.LoadScene("Loader");
        // Till the player's opening walk to its stage ends.
        TestGame.Run(5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    /// <summary>
    /// Returns the live dictionary keyed by stage name, so writes through it change the progress
    /// the scenes later read.
    /// </summary>
    static Dictionary<string, StageProgressData> Progress() => PlayerPrefsManager.Instance.PlayerData.StageProgress.Progress;

    /// <summary>
    /// GameObject.Find skips inactive objects. A hidden or missing object therefore fails here with
    /// a NullReferenceException rather than at an assertion.
    /// </summary>
    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    // Rides the first stage from the map.
    static void ToGame()
    {
        ToMenu();
        Actions.Click(GameObject.Find("Play"));
        Actions.Click(GameObject.Find("Stage 1"));
        // Ride is clicked after one second. Two more seconds cover the switch before the scene
        // name is checked.
        TestGame.Run(1f);
        Actions.Click(GameObject.Find("Ride"));
        TestGame.Run(2f);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void StageClickWalksThereShowsTheStageAndRideHandsItToTheGame()
    {
        ToMenu("Downtown");
        Actions.Click(GameObject.Find("Play"));
        Transform point1 = GameObject.Find("StagePoint1").transform, point2 = GameObject.Find("StagePoint2").transform;
        // The map holds four stage buttons.
        Assert.Equal(4, Object.FindObjectsOfType<StageButton>().Length);
        // Downtown was seeded as completed, so only the first point's Done mark is active.
        Assert.True(point1.GetChild(0).Find("Done").gameObject.activeSelf);
        Assert.False(point2.GetChild(0).Find("Done").gameObject.activeSelf);
        Assert.StartsWith("DefendFigure", point2.GetChild(1).name);

        Actions.Click(GameObject.Find("Stage 2"));
        TestGame.Run(4f);
        // Four seconds cover the player's walk to the clicked point, and being within one unit
        // counts as arrived.
        Assert.True(Vector3.Distance(GameObject.Find("Player").transform.position, point2.position) < 1f);
        // Precision 1 rounds both values to one decimal place, so the zoom must have settled to
        // within about 0.05 of 20.
        Assert.Equal(20f, GameObject.Find("WorldCamera").GetComponent<Camera>().orthographicSize, 1);
        Assert.Equal("HARBOR", Label("StageName"));
        Assert.Equal("HARBOR", Label("StageNameShadow"));
        Assert.Equal("04:00", Label("StageTime"));
        // The reward text is spaced out digit by digit.
        Assert.Equal("+ 2 0 0", Label("Reward"));
        Assert.Equal("Defend the point", Label("MainQuestText"));
        Assert.Equal("Jump the ramp", Label("SideQuest1Text"));
        // Null here means absent or inactive. Harbor has a single side quest, and because it is
        // not yet completed, no stars show.
        Assert.Null(GameObject.Find("SideQuest2"));
        Assert.Null(GameObject.Find("Star1"));

        Actions.Click(GameObject.Find("Ride"));
        TestGame.Run(2f);
        // The holder carries the chosen stage, its missions in order and its zombie list across
        // the scene change.
        StageDataHolder held = StageDataHolder.Instance;
        Assert.Equal("Harbor", held.StageData.Name);
        Assert.Equal(new[] { "Defend", "Ramp" }, held.Missions.Select(m => m.MissionType));
        Assert.Equal(new[] { "Normal", "Speedy" }, held.Zombies.Select(z => z.ZombieName));
        Assert.Equal(60, held.Zombies[1].Health);
        Assert.Equal("Game", Application.loadedLevelName);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void BackFromAStageLandsOnTheMapAtTheNextStageAndEndlessShowsNoTime()
    {
        ToMenu("Downtown", "Harbor", "Suburbs", "Wasteland");
        // Wasteland's stars are raised before the map is ever shown, so the popup reads the
        // two-star value.
        Progress()["Wasteland"].StarCount = 2;
        // As the results panel's NavigateMenu does; past the last stage the last one opens.
        TransitionManager.instance.SceneSwitch("StageSelect", 0.25f);
        // Six seconds cover the transition, the scene load and the walk before the popup is read.
        TestGame.Run(6f);
        // No MenuTitle means the map opened directly, without the title menu.
        Assert.Null(GameObject.Find("MenuTitle"));
        Assert.Equal("WASTELAND", Label("StageName"));
        // The endless stage has no time and no reward. With two stars, Star2 shows and Star3 does
        // not.
        Assert.Equal("--:--", Label("StageTime"));
        Assert.Equal("+ 0", Label("Reward"));
        Assert.NotNull(GameObject.Find("Star2"));
        Assert.Null(GameObject.Find("Star3"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void BackClosesTheOpenPopupFirstThenLeavesForTheMenu()
    {
        ToMenu();
        Actions.Click(GameObject.Find("Play"));
        Actions.Click(GameObject.Find("Stage 1"));
        TestGame.Run(4f);
        Animator popup = GameObject.Find("PopupHolder").GetComponent<Animator>();
        Assert.True(popup.GetBool("isShow"));
        // Another stage while the popup is open shows that stage's popup, zoomed in.
        Actions.Click(GameObject.Find("Stage 3"));
        TestGame.Run(4f);
        Assert.True(popup.GetBool("isShow"));
        Assert.Equal("SUBURBS", Label("StageName"));
        Assert.Equal(20f, GameObject.Find("WorldCamera").GetComponent<Camera>().orthographicSize, 1);
        // The first Back only lowers the popup's flag, with no frame run, and the map canvas stays
        // up.
        Actions.Click(GameObject.Find("Back"));
        Assert.False(popup.GetBool("isShow"));
        Assert.NotNull(GameObject.Find("StageCanvas"));
        // With no popup open, the second Back leaves the map. Three seconds cover the switch back
        // to the title.
        Actions.Click(GameObject.Find("Back"));
        TestGame.Run(3f);
        Assert.NotNull(GameObject.Find("MenuTitle"));
        Assert.Null(GameObject.Find("StageCanvas"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void SwipingPansTheMapOnlyWithinItsBounds()
    {
        ToMenu();
        Actions.Click(GameObject.Find("Play"));
        // The drag starts at the screen origin and moves 100000 pixels left. That is far beyond
        // the map, so the camera can only end at its clamped edge.
        Input.mousePosition = Vector3.zero;
        Input.SetMouseButton(0, true);
        TestGame.Run(0.1f);
        Input.mousePosition = new Vector3(-100000f, 0f, 0f);
        TestGame.Run(0.1f);
        Input.SetMouseButton(0, false);
        TestGame.Run(1f);
        Vector3 camera = GameObject.Find("WorldCamera").transform.position;
        // After the release and a second to settle, the camera sits exactly at (72, 50, 0).
        Assert.Equal(new Vector3(72f, 50f, 0f), camera);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void GarageShowsGatlingFirstThenCyclesWrappingAndKeepsTheChoice()
    {
        ToMenu();
        Actions.Click(GameObject.Find("Garage"));
        // One frame lets the garage build its weapon lists before they are read.
        Engine.Frame();
        string[] Shown(string list) => GameObject.Find(list).GetComponentsInChildren<MainMenuWeapon>().Select(w => w.name).ToArray();
        Assert.Equal(new[] { "Gatling" }, Shown("CarWeapons"));
        // One step left from Gatling shows Flamethrower, and the choice is saved under CarWeapon
        // straight away.
        Actions.Click(GameObject.Find("WeaponLeft"));
        Assert.Equal(new[] { "Flamethrower" }, Shown("CarWeapons"));
        Assert.Equal("Flamethrower", PlayerPrefs.GetString("CarWeapon"));
        // The side list moves left once and right twice, a net single step right from where it
        // began, and ends on Flamethrower.
        Actions.Click(GameObject.Find("SideLeft"));
        Actions.Click(GameObject.Find("SideRight"));
        Actions.Click(GameObject.Find("SideRight"));
        Assert.Equal(new[] { "Flamethrower" }, Shown("SideWeapons"));
        Assert.Equal("Flamethrower", PlayerPrefs.GetString("SideWeapon"));

        Actions.Click(GameObject.Find("GarageBack"));
        TestGame.Run(0.5f);
        // Reopening shows the saved Flamethrower rather than Gatling.
        Actions.Click(GameObject.Find("Garage"));
        Engine.Frame();
        Assert.Equal(new[] { "Flamethrower" }, Shown("CarWeapons"));
        // The cycle steps on from the saved choice shown.
        Actions.Click(GameObject.Find("WeaponLeft"));
        Assert.Equal(new[] { "MissileLauncher" }, Shown("CarWeapons"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void CarWeaponShowsTheNamedWeaponAndTheCustomsSwapShaders()
    {
        ToGame();
        CarCustoms customs = TestGame.Find<CarCustoms>();
        GameObject laser = GameObject.Find("Laser"), tesla = GameObject.Find("TeslaCoil");
        // Choosing TeslaCoil turns that object on and the Laser off, and points CarManager's main
        // weapon renderer at the coil.
        customs.SetWeapon(DamageType.TeslaCoil);
        Assert.False(laser.activeSelf);
        Assert.True(tesla.activeSelf);
        Assert.Same(tesla.GetComponent<MeshRenderer>(), CarManager.Instance.mainWeaponRenderer);

        customs.ToggleOutlineShader(true);
        Assert.Equal("Outlined/Silhouetted Diffuse", customs.CarRenderer.material.shader.name);
        // The hit shader is Unlit/Color. About 0.2 seconds later the car shows Mobile/Diffuse, not
        // the outline shader set just before.
        customs.ApplyHitShader();
        Assert.Equal("Unlit/Color", customs.CarRenderer.material.shader.name);
        TestGame.Run(0.2f);
        Assert.Equal("Mobile/Diffuse", customs.CarRenderer.material.shader.name);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void SoundSlidersStartFromTheSavedVolumesAndSaveEachChange()
    {
        TestGame.Start();
        // Volumes are saved between Start and the Loader load, so the menu starts from 0.4 and
        // 0.6.
        PlayerPrefs.SetFloat("BGM", 0.4f);
        PlayerPrefs.SetFloat("SFX", 0.6f);
        Engine.LoadScene("Loader");
        TestGame.Run(2f);
        GameScene.Audio();
        static_audiomanager audio = static_audiomanager.getInstance;
        // One clip is loaded per channel so that slider changes can be checked on each clip's
        // audio source.
        audio.LoadAudioClips(new[] { "AudioBGM/ingame_1" }, AudioClipType.BGM);
        audio.LoadAudioClips(new[] { "AudioSFX/button_1" }, AudioClipType.SFX);

        Actions.Click(GameObject.Find("Settings"));
        Engine.Frame();
        Slider bgm = GameObject.Find("BGM").GetComponent<Slider>(), sfx = GameObject.Find("SFX").GetComponent<Slider>();
        Assert.Equal(0.4f, bgm.value);
        Assert.Equal(0.6f, sfx.value);
        // Setting Slider.value fires its onValueChanged listeners. The BGM clip drops to 0.2 and
        // the value is saved, while the SFX clip stays at 0.6.
        bgm.value = 0.2f;
        Assert.Equal(0.2f, audio.GetAudioSourceFromClipsDictionary("AudioBGM/ingame_1").volume);
        Assert.Equal(0.6f, audio.GetAudioSourceFromClipsDictionary("AudioSFX/button_1").volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("BGM"));

        Actions.Click(GameObject.Find("CloseSettings"));
        Assert.Null(GameObject.Find("BGM"));
        // Closing destroyed the panel; the button makes a new one, its sliders from the saved volumes.
        Actions.Click(GameObject.Find("Settings"));
        Engine.Frame();
        Assert.Equal(0.2f, GameObject.Find("BGM").GetComponent<Slider>().value);
        TestGame.AssertNoErrors();
    }

    [Theory]
    [InlineData(100, false, 1)]
    [InlineData(1000, true, 11)]
    public void CoinsBuyRewardsThatTheRewardsSceneCounts(int coins, bool offer, int count)
    {
        ToGame();
        // Each case puts 23 coins above the price: 100 buys one reward through OnClickOpen, and
        // 1000 buys eleven through OnClickOffer. Either way 23 is left.
        PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins = coins + 23;
        if (offer) GameManager.Instance.OnClickOffer(); else GameManager.Instance.OnClickOpen();
        TestGame.Run(3f);
        Assert.Equal("Rewards", Application.loadedLevelName);
        Assert.Equal(count.ToString(), Label("RewardsCount"));
        Assert.Equal(23, PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins);
        // Back in the menu the bar shows the wallet left and the saved rank, with no results run.
        Actions.Click(GameObject.Find("Return"));
        TestGame.Run(2f);
        // Label is passed as a method group, giving Coins, Rank and Level in order. A fresh save
        // shows ROOKIE and Lvl:1.
        Assert.Equal(new[] { "23", "ROOKIE", "Lvl:1" }, new[] { "Coins", "Rank", "Level" }.Select(Label));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void TooFewCoinsBuyNothingAndReturnGoesToTheMenu()
    {
        ToGame();
        // 99 is one coin under the 100 that a single reward costs, so neither button buys anything
        // and the scene stays Game.
        PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins = 99;
        GameManager.Instance.OnClickOpen();
        GameManager.Instance.OnClickOffer();
        TestGame.Run(2f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(99, PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins);
        // With nothing bought, Return goes back to MainMenu.
        GameManager.Instance.OnClickReturn();
        TestGame.Run(2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        TestGame.AssertNoErrors();
    }
}
