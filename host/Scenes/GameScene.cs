/*
 * Builds the Game scene's object tree by hand. Build runs in a fixed order: sounds, managers,
 * weather and the car, then the HUD canvas whose car HUD, results panel and game-over screen are
 * handed to a UIManager, and lastly the path drawer and GameManager, which receive parts found
 * back inside the car HUD. The Scenes helpers make each object and add its components, and Set
 * fills a component from name/value pairs. Objects shown only later are made switched off. Button
 * handlers are lambdas or method groups bound to components made earlier in the same method.
 */
using System.Collections.Generic;
using LitJson;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Scenes;

/// <summary>
/// Game: the managers, the player's car with its laser turret and tesla coils, the HUD with the
/// results panel and the game-over screen, and the GameManager last (its Awake reads the managers).
/// The city, missions and pickups come from the Loader's pools. Needs the Loader's kept objects.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // The clips are registered before any component of the scene is made.
        Audio();
        Make("GameEventManager", null, typeof(GameEventManager));
        Make("CityManager", null, typeof(CityManager));
        // Each prefab array holds a single prefab, so any pick from it yields that one prefab. The
        // path checker list starts empty.
        Set(Make<BlockFactory>("BlockFactory", null),
            "cityBlockPrefab", Prefabs.CityBlock.GetComponent<CityBlock>(),
            "centerBlockPrefabs", new[] { Prefabs.CenterBlock },
            "sideBlockPrefabs", new[] { Prefabs.SideBlock },
            "exitPrefabs", new[] { Prefabs.Exit },
            "pathCheckerPrefab", Prefabs.PathChecker.GetComponent<PathChecker>(),
            "pathCheckers", new List<PathChecker>());
        // The field takes the BaseZombie component of the zombie prefab, not the prefab's
        // GameObject.
        Set(Make<EnemyManager>("EnemyManager", null), "zombiePrefab", Prefabs.Zombie.GetComponent<BaseZombie>());
        Make("CarManager", null, typeof(CarManager));
        Weather();
        Car();

        // The car HUD, the results panel and the game-over screen all hang under this one canvas,
        // and the UIManager goes on the canvas itself.
        Canvas hud = Canvas("HUD");
        CarHUD carHud = CarHud(hud.transform);
        Transform panel = GameOverPanel(hud.transform);
        GameOverScreen screen = GameOverScreen(hud.transform);
        // The Open and Offer handlers look up GameManager.Instance only when clicked, so they can
        // be bound here, before the GameManager below is made.
        Set(hud.gameObject.AddComponent<UIManager>(),
            "carHUD", carHud,
            "scoreAnimator", carHud.GetComponentInChildren<ScoreAnimator>(true),
            "gameOverPanel", panel.GetComponent<GameOverPanel>(),
            "gameOverScreen", screen,
            "openButton", Btn("OpenReward", panel, () => GameManager.Instance.OnClickOpen()),
            "offerButton", Btn("OfferReward", panel, () => GameManager.Instance.OnClickOffer()));

        // The Seeker and LineRenderer share the object with the PathDrawer, which is then handed
        // to the GameManager.
        GameObject pathDrawer = Make("PathDrawer", null, typeof(Seeker), typeof(LineRenderer), typeof(PathDrawer));
        // The mission display and the off-screen indicator are found inside the car HUD with
        // inactive objects included. The test stage is the first entry of the parsed Stages
        // resource, written back to JSON as a text asset of its own.
        Set(Make<GameManager>("GameManager", null),
            "missionDisplay", carHud.GetComponentInChildren<MissionDisplay>(true),
            "blipCamera", Cam("BlipCamera", null),
            "missionList", new List<MissionsData>(),
            "inGameMissions", new List<BaseMission>(),
            "screenIndicator", carHud.GetComponentInChildren<OffScreenIndicator>(true),
            "pathDrawer", pathDrawer.GetComponent<PathDrawer>(),
            // Read only when no StageDataHolder exists (the scene loaded without the menu).
            "testStageData", new TextAsset(JsonMapper.ToObject(((TextAsset)Resources.Load("Stages")).text)[0].ToJson()));
    }

    /// <summary>
    /// Blank clips for the sounds the stage loads (missing art).
    /// </summary>
    public static void Audio()
    {
        // The paths are split on single spaces, and every piece but the last ends with one. A
        // piece without its trailing space would fuse two paths into one name.
        const string clips = "AudioBGM/ingame_1 AudioBGM/ingame_2 AudioBGM/ingame_3 AudioBGM/gameover AudioBGM/gameoversuccess AudioBGM/gameover_ambient " +
            "AudioSFX/button_1 AudioSFX/explosion1 AudioSFX/explosion2 AudioSFX/explosion3 AudioSFX/zombie_moan AudioSFX/zombie_explosion1 " +
            "AudioSFX/zombie_explosion2 AudioSFX/zombie_explosion3 AudioSFX/zombie_growl1 AudioSFX/zombie_growl2 AudioSFX/zombie_growl3 " +
            "AudioSFX/zombie_growl4 AudioSFX/zombie_impact AudioSFX/car_collision1 AudioSFX/car_collision2 AudioSFX/pickup_coin " +
            "AudioSFX/button_weapon AudioSFX/info_heavy AudioSFX/info_popup AudioSFX/info_slide AudioSFX/Slash AudioSFX/ExpBar " +
            "AudioSFX/Levelup AudioSFX/gatling_long AudioSFX/gatling_hit AudioSFX/tesla_atk AudioSFX/tesla_idl AudioSFX/Laser " +
            "AudioSFX/missilelauncher_1 AudioSFX/missilelauncher_2 AudioSFX/flamethrower_loop AudioSFX/flamethrower_idle " +
            "AudioSFX/gravity_atk AudioSFX/gravity_idl";
        foreach (string path in clips.Split(' '))
        {
            // Each clip is registered under the same path it is named with.
            Resources.Register(path, new AudioClip(path, 1f));
        }
    }

    /// <summary>
    /// One weather object per WeatherType up to Airstrike, each labelled with its name, and the rain.
    /// </summary>
    static void Weather()
    {
        GameObject go = Make("WeatherManager", null);
        var weathers = new List<GameObject>();
        // The order of these names is the order of the weathers array given to WeatherManager:
        // index 0 is Sunny and index 4 is Airstrike.
        foreach (string name in new[] { "Sunny", "Clear", "Foggy", "Night", "Airstrike" })
        {
            // Each weather is a canvas of its own, made switched off, with a "Weather" label
            // reading its name, such as "Foggy".
            GameObject w = Canvas(name, go.transform).gameObject.Off();
            Label("Weather", w.transform, name);
            weathers.Add(w);
        }
        // The rain's three parts are children of the rain object and are set on its fields
        // directly.
        Rain rain = Make<Rain>("Rain", go.transform);
        rain.lighter = Make<MeshRenderer>("Lighter", rain.transform);
        rain.wind = Make<ParticleSystem>("Wind", rain.transform);
        rain.rainSheet = Make<ParticleSystem>("RainSheet", rain.transform);
        Set(go.AddComponent<WeatherManager>(), "weathers", weathers.ToArray(), "rain", rain);
    }

    /// <summary>
    /// The player's car (tag Player, a body so triggers fire): health, the car, its customs and
    /// weapons (laser turret, tesla coils), the zombie detector, the mission navigator and the
    /// camera riding behind it.
    /// </summary>
    static void Car()
    {
        GameObject car = Make("PlayerCar", null, typeof(Rigidbody), typeof(MeshRenderer), typeof(Car), typeof(VehicleHealth), typeof(MissionNavigator));
        car.tag = "Player";
        Box(car, new Vector3(2f, 1.5f, 4f), false);
        // Takes the coins the car drives through.
        car.AddComponent<LootManager>().lootChance = 20f;
        // The detector is a child of the car, so it moves with it.
        Ball(Make("EnemyDetector", car.transform, typeof(EnemyDetector)), 2f, true);

        // The laser mount sits one unit above the car's origin. The tesla mount below sits at the
        // same height, one unit further back.
        GameObject laser = Make("Laser", car.transform, typeof(MeshRenderer)).At(0f, 1f, 0f);
        GameObject beam = Make("LaserBeam", laser.transform, typeof(Laser));
        GameObject line = Make("Line", beam.transform);
        // Shot has to exist before the Set below, which reads it back as the line's first child.
        // Without it, GetChild(0) has no child to return.
        Ball(Make("Shot", line.transform, typeof(LaserCollision)), 0.5f, true);
        Set(beam.GetComponent<Laser>(), "line", line, "shot", line.transform.GetChild(0));
        // Set returns the component it fills, so the turret goes straight into Arm.
        WeaponRotation turret = Set(laser.AddComponent<WeaponRotation>(),
            "laserBeam", beam.GetComponent<Laser>(),
            "glitterParticle", Make<ParticleSystem>("Glitter", laser.transform));
        // Laser: range 20, rate of fire 0.1, damage 10. The tesla coils below get range 15, rate
        // 0.5 and damage 30.
        Arm(turret, 20f, 0.1f, 10f);

        GameObject tesla = Make("TeslaCoil", car.transform, typeof(MeshRenderer)).At(0f, 1f, -1f);
        var coils = new List<TeslaCoil>();
        // This makes two coils, Coil1 and Coil2, each with its Lightning child switched off.
        for (int i = 1; i <= 2; i++)
        {
            TeslaCoil coil = Make<TeslaCoil>("Coil" + i, tesla.transform);
            Set(coil, "lightning", Make("Lightning", coil.transform).Off());
            coils.Add(coil);
        }
        Arm(Set(tesla.AddComponent<TeslaTargeter>(), "teslaCoils", coils), 15f, 0.5f, 30f);

        // Only the primary list holds weapons, the laser mount and the tesla mount. The side and
        // wheel lists start empty.
        CarWeapon weapons = Set(car.AddComponent<CarWeapon>(),
            "weapons", new List<GameObject> { laser, tesla },
            "sideWeapons", new List<GameObject>(),
            "wheelWeapons", new List<GameObject>());
        Set(car.AddComponent<CarCustoms>(), "carWeapon", weapons, "carRenderer", car.GetComponent<MeshRenderer>());

        // The camera is a child of the car, placed 25 up and 15 back in the car's space and tilted
        // 55 degrees down. It therefore follows every move and turn of the car, including the
        // facing that Actions.Drive sets.
        Camera cam = Cam("MainCamera", car.transform, "MainCamera");
        cam.gameObject.At(0f, 25f, -15f).transform.localRotation = Quaternion.Euler(55f, 0f, 0f);
        cam.gameObject.AddComponent<CameraEffects>();
    }

    /// <summary>
    /// The mesh is taken from the weapon's own object, and both armed mounts were made with a
    /// MeshRenderer. Every weapon armed here goes in the primary slot.
    /// </summary>
    static void Arm(Weapon weapon, float range, float rateOfFire, float damage)
    {
        weapon.weaponRange = range;
        weapon.rateOfFire = rateOfFire;
        weapon.weaponDamage = damage;
        weapon.weaponMesh = weapon.GetComponent<MeshRenderer>();
        weapon.slotType = WeaponSlotType.PrimaryWeapon;
    }

    /// <summary>
    /// The car HUD: score with its multiplier, the mission list, the airstrike timer, blood, boss
    /// HP and the off-screen arrow to the mission.
    /// </summary>
    static CarHUD CarHud(Transform hud)
    {
        CanvasGroup group = Group("CarHUD", hud);
        Transform t = group.transform;

        GameObject score = Make("Score", t);
        CanvasGroup multiplier = Group("Multiplier", score.transform);
        // The score and its zeros are shadowed texts. The multiplier value, its shadow label and
        // its bar sit inside the multiplier's own group.
        Set(score.AddComponent<ScoreAnimator>(),
            "scoreText", Shadowed("ScoreValue", score.transform),
            "zeroText", Shadowed("ScoreZeros", score.transform),
            "multiplierText", Label("MultiplierValue", multiplier.transform),
            "multiplierTextBG", Label("MultiplierShadow", multiplier.transform),
            "multiplierGroup", multiplier,
            "multiplierBar", Img("MultiplierBar", multiplier.transform, 0f));

        MissionDisplay missions = Make<MissionDisplay>("Missions", t);
        // The main sign starts switched off. Sub signs come from a prefab that carries the same
        // Text and MissionSign pair.
        missions.mainSign = Make<MissionSign>("MainMission", missions.transform, typeof(Text));
        missions.mainSign.gameObject.SetActive(false);
        missions.subSignPrefab = Prefab("SubMission", typeof(Text), typeof(MissionSign));

        OffScreenIndicator indicator = Make<OffScreenIndicator>("OffScreenIndicator", t);
        // The arrow field takes the arrow image's GameObject, not the Image.
        Set(indicator, "arrow", Img("MissionArrow", indicator.transform).gameObject);

        // The airstrike and blood groups start faded out, like the faders of the game-over screen.
        CanvasGroup airstrike = Group("Airstrike", t, 0f);
        Set(airstrike.gameObject.AddComponent<AirstrikeDisplay>(), "timerText", Label("AirstrikeTimer", airstrike.transform));
        CanvasGroup blood = Group("Blood", t, 0f);
        Img("BloodImage", blood.transform);
        // The boss HP object starts switched off. Its fill image is what _bossHP receives.
        GameObject boss = Make("BossHP", t).Off();
        // _airstrikePanel is the AirstrikeDisplay added to the airstrike group above.
        return Set(group.gameObject.AddComponent<CarHUD>(),
            "minimapMat", Mat("Minimap"),
            "blipMat", Mat("Blip"),
            "bloodGroup", blood,
            "_bossHP", Img("BossHPFill", boss.transform),
            "_airstrikePanel", airstrike.GetComponent<AirstrikeDisplay>());
    }

    /// <summary>
    /// The results panel, shut until the stage ends: missions, stamp, stars, coins, experience bar
    /// with the rank titles, and the buttons to the map, a retry, the menu and the ad.
    /// </summary>
    static Transform GameOverPanel(Transform hud)
    {
        GameObject go = Make("GameOverPanel", hud, typeof(Animator)).Off();
        Transform t = go.transform;
        // ResultMission is a prefab outside the tree and is kept in _missionPrefab. ResultMissions
        // below is the empty holder for its copies.
        GameObject mission = Prefab("ResultMission", typeof(CanvasGroup));
        Set(mission.AddComponent<GameoverMissions>(), "label", Label("ResultMissionText", mission.transform), "strike", Img("Strike", mission.transform, 0f));

        GameObject stars = Make("ResultStars", t);
        var starList = new List<GameObject>();
        // The three star labels all start off, and StarAnimator gets them in order 1 to 3.
        for (int i = 1; i <= 3; i++)
        {
            starList.Add(Label("ResultStar" + i, stars.transform, "*").gameObject.Off());
        }
        Set(stars.AddComponent<StarAnimator>(), "stars", starList.ToArray());

        GameObject gold = Make("Gold", t);
        Set(gold.AddComponent<CopyText>(), "text", Label("GoldEarned", gold.transform), "copy", Label("GoldEarnedShadow", gold.transform));
        GameObject stamp = Make("Stamp", t, typeof(CanvasGroup));

        // The panel is added before Set so that its OnPromoClicked, NavigateMenu and Navigate can
        // be bound to buttons.
        GameOverPanel panel = go.AddComponent<GameOverPanel>();
        Set(panel,
            "_missionPrefab", mission,
            "_missionHolder", Make("ResultMissions", t).transform,
            "_result", Label("Result", stamp.transform),
            "_score", Label("ResultScore", t),
            "_currentTitle", Label("CurrentTitle", t),
            "_nextTitle", Label("NextTitle", t),
            "_expProgress", Img("ExpProgress", t, 0f),
            "expSlider", Make<Slider>("ExpSlider", t),
            "expParticle", Make<ParticleSystem>("ExpParticle", t),
            "particleBurst", Make<ParticleSystem>("LevelUpBurst", t),
            "starAnimator", stars.GetComponent<StarAnimator>(),
            "goldText", gold.GetComponent<CopyText>(),
            "promoButton", Btn("Promo", t, panel.OnPromoClicked));
        // These three buttons are kept by no field. Retry navigates to Game and ToMenu to
        // MainMenu.
        Btn("Continue", t, panel.NavigateMenu);
        Btn("Retry", t, () => panel.Navigate("Game"));
        Btn("ToMenu", t, () => panel.Navigate("MainMenu"));
        return t;
    }

    /// <summary>
    /// The game-over screen, shut: sliding panels, content covers, faders, blood spills, the four
    /// score counters, the zombie eye and heads, the overlay and the navigation buttons.
    /// </summary>
    static GameOverScreen GameOverScreen(Transform hud)
    {
        GameObject go = Make("GameOverScreen", hud, typeof(CanvasGroup)).Off();
        Transform t = go.transform;
        // The screen is assigned before Set, so the Restart and MainMenu lambdas capture a filled
        // variable.
        GameOverScreen screen = go.AddComponent<GameOverScreen>();
        var spills = new List<GameObject>();
        // The three blood spills start switched off.
        for (int i = 1; i <= 3; i++)
        {
            spills.Add(Img("BloodSpill" + i, t).gameObject.Off());
        }
        // The restart and main-menu fields take the buttons' Image components, not the Buttons.
        // scoreItems starts empty.
        Set(screen,
            "panels", new List<Transform> { Make("LeftPanel", t).transform, Make("RightPanel", t).transform },
            "contentCovers", new List<GameObject> { Make("LeftCover", t), Make("RightCover", t) },
            "canvasFader", Fader("ScoresFader", t),
            "rewardsFader", Fader("RewardsFader", t),
            "rewardsButtonFader", Fader("RewardsButtonFader", t),
            "buttonsFader", Fader("ButtonsFader", t),
            "scoreItems", new List<GameObject>(),
            "rewardZombieBloodGameObject", Make("RewardZombieBlood", t).Off(),
            "gachaCountText", Label("GachaCount", t),
            "killedZombieText", Label("KilledZombies", t),
            "scoreText", Label("TotalScore", t),
            "damageText", Label("TotalDamage", t),
            "coinText", Label("CoinsCollected", t),
            "restartButton", Btn("Restart", t, () => screen.Navigate("Game")).GetComponent<Image>(),
            "mainMenuButton", Btn("MainMenuButton", t, () => screen.Navigate("MainMenu")).GetComponent<Image>(),
            "bloodSpills", spills,
            "blurEffect", Make<VignetteAndChromaticAberration>("Blur", t),
            "zombieEye", Make("ZombieEye", t),
            "zombieHeads", new List<GameObject> { Make("ZombieHead1", t), Make("ZombieHead2", t) },
            "vehicleImage", Img("Vehicle", t),
            "vehicleWeaponImage", Img("VehicleWeapon", t),
            "dash", Make("Dash", t).Off(),
            "map", Make("Map", t),
            "overlay", Img("Overlay", t));
        return screen;
    }

    /// <summary>
    /// A faded-out group carrying a GUIFadeScript. The game-over screen uses four of them.
    /// </summary>
    static GUIFadeScript Fader(string name, Transform parent)
    {
        return Group(name, parent, 0f).gameObject.AddComponent<GUIFadeScript>();
    }
}
