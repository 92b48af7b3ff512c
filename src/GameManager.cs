/*
 * Runs one stage of the driving game. Awake caches the city, car, enemy and weather managers,
 * builds the mission display and reads the stage data, either from StageDataHolder or from a test
 * JSON asset. Start preloads audio and sets up pools, music, weather, city, car and enemies, then
 * starts the countdown and the main mission. Update counts the time limit down, switches the
 * weather to the airstrike ten seconds before the end and runs the airstrike at zero, while
 * CheckTimer drives the timer warnings. Other methods route mission display updates, start path
 * drawing and handle the game over buttons, including coin purchases that open the rewards scene.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Used both to turn the stage's minutes into seconds and as the modulus for whole minutes in
    /// the timer checks.
    /// </summary>
    private const float secondsInMinutes = 60f;

    private CityManager cityManager;
    private CarManager carManager;
    private EnemyManager enemyManager;
    private WeatherManager weatherManager;

    public MissionDisplay missionDisplay;
    private StageData stageData;
    public MissionsData missionData;

    public Camera blipCamera;

    public List<MissionsData> missionList;

    public List<BaseMission> inGameMissions;

    public OffScreenIndicator screenIndicator;

    public PathDrawer pathDrawer;

    private ZombieCityMissionType mission;
    private MissionDisplayManager missionDisplayManager;

    private bool isTiming;
    private bool isTimerShown;
    private bool isAirstrikeReady;

    public bool isTutorialStage;

    private float timeLimit;

    [SerializeField]
    private TextAsset testStageData;

    private static GameManager _instance;

    private string bgmClipString;

    /// <summary>
    /// Returns the component stored in Awake; before any GameManager has woken it logs an error and
    /// still returns null.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("Game manager missing");
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // Each Awake overwrites the stored instance, so with several GameManagers the last one to
        // wake is the one returned.
        _instance = GetComponent<GameManager>();

        // The other managers are read once here, so their instances must already be set when this
        // Awake runs.
        cityManager = CityManager.Instance;
        carManager = CarManager.Instance;
        enemyManager = EnemyManager.Instance;
        weatherManager = WeatherManager.Instance;

        missionDisplayManager = new MissionDisplayManager(missionDisplay);
        // Stage data and the mission list are filled here, before Start reads them in
        // InitializeGame.
        GetData();
    }

    private void Start()
    {

        static_audiomanager.getInstance.StopClips();
        // PreloadAudio picks bgmClipString, which InitializeGame then passes to PlayMusic, so it
        // must run first.
        PreloadAudio();

        // ShowObjectives reads CityManager.Instance.currentMission, so InitializeGame, which sets
        // up the city with the mission list, runs before it.
        InitializeGame();
        // The stage starts: the clock and the main mission, then the main mission's own start.
        ShowObjectives();
        StageStartInitialization();

        if(LoadingScreen.Instance!= null)
        {
            // Only when a loading screen exists: one loading item is registered and OnGameStart is
            // subscribed, and it removes itself when loading is done.
            LoadingScreen.Instance.SetLoadingItems(1);

            LoadingScreen.Instance.OnDoneLoading += OnGameStart;
        }
    }


    private void Update()
    {

        if (isTiming)
        {
            timeLimit -= Time.deltaTime;

            // Fires once per countdown because isAirstrikeReady stays set until Airstrike clears
            // it; e.g. at 10.02 s left and a 0.03 s frame, 9.99 s passes the test.
            if(timeLimit <= 10f && !isAirstrikeReady)
            {
                weatherManager.SetWeather(WeatherType.Airstrike,false, false);

                isAirstrikeReady = true;
            }

            if (timeLimit <= 0f)
            {
                // Clearing isTiming stops both this countdown and the CheckTimer loop at its next
                // pass.
                isTiming = false;
                isTimerShown   = false;
                Airstrike();
            }
        }

        if(Input.GetKeyDown(KeyCode.B))
        {
            StageFinished();
        }
    }

    private void GetData()
    {
        if (StageDataHolder.Instance != null)
        {
            stageData = StageDataHolder.Instance.StageData;

            // StageType is matched exactly; any other value leaves both flags unchanged.
            if(stageData.StageType == "Tutorial")
            {
                isTutorialStage = true;
            }

            if(stageData.StageType == "Endless")
            {
                cityManager.isEndless = true;
            }

            missionList = StageDataHolder.Instance.Missions;
        }
        else
        {
            // Without StageDataHolder the test asset is parsed with LitJson, and each mission key
            // must name a ZombieCityMissionType value, else Enum.Parse throws.
            stageData = JsonMapper.ToObject<StageData>(testStageData.text);

            foreach (var item in stageData.Missions)
            {
                mission = (ZombieCityMissionType)Enum.Parse(typeof(ZombieCityMissionType), item.Key);
                missionList.Add(item.Value);
            }
        }
    }

    /// <summary>
    /// Initialize pool
    /// </summary>
    private void InitPool()
    {
        MultiPoolManager.instance.InitializePools();
    }

    private IEnumerator Initialize()
    {
        yield return null;
    }

    #region TIMER

    /// <summary>
    /// Runs the stage timer and shows the timer warnings while time runs out
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckTimer()
    {
        // Loops about once per second while the countdown runs and the game is not over.
        while(isTiming && !UIManager.Instance.GameOver)
        {
            yield return Yielders.Get(1f);

            // Shows the timer at each whole minute above 100 s; e.g. 119.6 s rounds to 120, and
            // 120 % 60 is 0.
            if(Mathf.RoundToInt(timeLimit) % (int)secondsInMinutes == 0 && timeLimit > 100f)
            {
                UIManager.Instance.ShowTimer();
            }

            // Every 30 s above one minute a 5 s warning appears; at 120 s both this and the timer
            // above fire.
            if (Mathf.RoundToInt(timeLimit) % 30 == 0 && timeLimit > secondsInMinutes)
            {
                UIManager.Instance.ShowTimeWarning(5f);
            }

            // At one minute left the 60 s warning shows once; isTimerShown is only cleared when
            // the countdown ends.
            if (timeLimit <= secondsInMinutes && !isTimerShown)
            {
                isTimerShown = true;
                UIManager.Instance.ShowTimeWarning(60f);
            }

            UIManager.Instance.SetTimerLabel(timeLimit);
        }
    }

    private void Airstrike()
    {
        cityManager.currentBlock.ToggleSpawningAtBlock(false,true);
        DeinitializeMissions();
        EnemyManager.Instance.KillAllZombies();
        VehicleHealth.Instance.DecreaseHealth(9999);
        ParticleManager.instance.Play("AirStrike",VehicleHealth.Instance.transform, VehicleHealth.Instance.transform);
        UIManager.Instance.HideCarHUD();
        // Cleared so that a later countdown can switch the weather to the airstrike again.
        isAirstrikeReady = false;
    }

    #endregion

    #region OBJECTIVES

    public MissionSign AddObjectives(MissionsData mission)
    {
        // Only the exact category "Main" goes to the main slot; anything else, including null, is
        // added as a sub mission.
        if (mission.Category == "Main")
        {
            return MissionDisplayManager.instance.AddMainMission(mission);
        }
        else
        {
            return MissionDisplayManager.instance.AddSubMission(mission);
        }
    }

    public void ShowObjectives(bool showObjectives = true)
    {
        MissionDisplayManager.instance.ShowMainMission();
        screenIndicator.target = CityManager.Instance.currentMission.transform;

        // isTiming is set before CheckTimer starts, since its loop exits at once when isTiming is
        // false.
        isTiming = true;
        StartCoroutine(CheckTimer());
    }

    public void InitializePathDrawer(Transform targetDestination = null)
    {
        if (targetDestination == null)
        {
            targetDestination = CityManager.Instance.mainMissionBlock.GetEvent();
        }

        // A new empty object named StartNodeTarget is placed by MissionNavigator and used as the
        // path's start.
        GameObject startTransform = new GameObject();
        startTransform.name = "StartNodeTarget";
        MissionNavigator.Instance.positionStartNode(startTransform.transform);

        pathDrawer.StartSeekingPath(startTransform.transform, targetDestination);
    }

    public void GetMissionDirectionAstar()
    {
        Transform targetDestination = CityManager.Instance.mainMissionBlock.GetEvent();

        GameObject startTransform = new GameObject();

        pathDrawer.PreStartPathFinding(VehicleHealth.Instance.transform, targetDestination);
        Destroy(startTransform);
    }

    public void StopPathDrawing()
    {
        pathDrawer.StopDrawingPath();
    }

    private void StageStartInitialization()
    {
        cityManager.currentMission.PreInitialization();
    }

    public void AdvanceObjectives(MissionsData mission)
    {
        if (mission.Category == "Main")
        {
            // A finished main mission is removed at once and the next one shown after 1.5 s
            // through DelayedMainMissionUpdate; sub missions are removed straight away.
            StartCoroutine(DelayedMainMissionUpdate(1.5f));
        }
        else
        {
            RemoveSubMission(mission);
        }
    }

    public void RemoveSubMission(MissionsData mission)
    {
        missionDisplayManager.RemoveSubMission(mission);
    }

    private IEnumerator DelayedMainMissionUpdate(float delay)
    {
        MissionDisplayManager.instance.RemoveMainMission();
        yield return Yielders.Get(delay);
        MissionDisplayManager.instance.ShowMainMission();
    }

    public void UpdateObjectiveText(string text)
    {
    }
    #endregion

    #region Initialize
    private void InitializeGame()
    {
        InitPool();

        #region TEMP

        inGameMissions.Clear();

        static_audiomanager.getInstance.stop_bgm_instant();
        static_audiomanager.getInstance.PlayMusic(bgmClipString, true);
        // The limit is given in minutes; e.g. 5 becomes 300 s.
        timeLimit = stageData.TimeLimit * secondsInMinutes;

        weatherManager.InitializeWeather(stageData.Weather);
        cityManager.InitializeCity(stageData.StageLength, missionList);
        carManager.SetUpCar();

        StageDataHolder data = StageDataHolder.Instance;
        
        // With StageDataHolder the zombie data comes prepared; otherwise each test entry is turned
        // into a ZombieData whose ID is always "1".
        if(data != null)
        {//taken care of by sceneloading
            enemyManager.Initialize(stageData.ZombiesCount, data.Zombies);
        }
        else
        {//testing
            List<ZombieData> zombies = new List<ZombieData>();
            foreach (var item in stageData.Zombies)
            {
                var zo = new ZombieData();
                zo.ZombieName = item.Key;
                zo.ID = "1";
                zo.Health = item.Value.Health;
                zo.Speed = item.Value.Speed;
                zo.SpawnRate = item.Value.SpawnRate;
                zombies.Add(zo);
            }

            enemyManager.Initialize(stageData.ZombiesCount, zombies);
        }

        
        #endregion

        GC.Collect(0);

        OnScreenManager.instance.ShowShade(true, 0.5f);

        CameraEffects.GetInstance.EnableRotation(true);
    }
    #endregion


    #region GAME FINISH

    /// <summary>
    /// Stops the vehicle and shows the game over screen.
    /// </summary>
    public void StageFinished()
    {
        StartCoroutine(VehicleHealth.Instance.ForceStopMovement(true, float.PositiveInfinity));
        UIManager.Instance.ShowGameOver(true);
    }

   

    private void OnGameStart()
    {
        LoadingScreen.Instance.OnDoneLoading -= OnGameStart;
    }

    public void OnClickOpen()
    {
        var d = PlayerPrefsManager.Instance.PlayerData;
        // Exactly 100 coins is enough; e.g. 100 leaves 0. The button sound plays whether or not
        // the purchase goes through.
        if(d.CurrencyData.Coins >= 100)
        {
            d.CurrencyData.Coins -= 100;
            // The handler is added before the switch so it can set the reward count once the
            // Rewards scene has loaded.
            TransitionManager.instance.onSceneFinishLoad += OnRewards;
            TransitionManager.instance.SceneSwitch("Rewards",1f);
        }
        static_audiomanager.getInstance.PlaySound("AudioSFX/button_1", transform);
    }

    public void OnClickOffer()
    {
        var d = PlayerPrefsManager.Instance.PlayerData;
        if (PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins >= 1000)
        {
            // The 1000 coin offer leads to the same scene, but with 11 rewards instead of 1.
            d.CurrencyData.Coins -= 1000;
            TransitionManager.instance.onSceneFinishLoad += OnRewardsLoaded;
            TransitionManager.instance.SceneSwitch("Rewards");
        }
        static_audiomanager.getInstance.PlaySound("AudioSFX/button_1", transform);
    }



    private void OnRewardsLoaded(string scenename)
    {
        // Each rewards handler removes itself first so a later scene load does not set the count
        // again.
        TransitionManager.instance.onSceneFinishLoad -= OnRewardsLoaded;
        RewardsManager.Instance.RewardCount = 11;
    }

    private void OnRewards(string sc)
    {
        TransitionManager.instance.onSceneFinishLoad -= OnRewards;
        RewardsManager.Instance.RewardCount = 1;
    }

    public void OnClickReturn()
    {
        TransitionManager.instance.SceneSwitch("MainMenu",0.25f,0f);
        static_audiomanager.getInstance.PlaySound("AudioSFX/button_1", transform);
    }


    public void DeinitializeMissions()
    {
        // Calls DeInitialize on every listed mission; the list itself is left as it is.
        foreach (var item in inGameMissions)
        {
            item.DeInitialize();
        }
    }
    #endregion

    private void PreloadAudio()
    {
        static_audiomanager AudioManager = static_audiomanager.getInstance;

        AudioManager.ClearCache();

        // One in-game track is chosen by AudioBank.SHUFFLEAUDIO and loaded with the game over
        // tracks, so InitializeGame can play it.
        bgmClipString = AudioBank.SHUFFLEAUDIO("AudioBGM/ingame_1", "AudioBGM/ingame_2", "AudioBGM/ingame_3");

        AudioManager.LoadAudioClips(new string[]{
            bgmClipString,
            "AudioBGM/gameover",
            "AudioBGM/gameoversuccess",
            "AudioBGM/gameover_ambient"
        },AudioClipType.BGM);


        AudioManager.LoadAudioClips(new string[]
        {
            "AudioSFX/button_1",
            "AudioSFX/explosion1",
            "AudioSFX/explosion2",
            "AudioSFX/explosion3",
            "AudioSFX/zombie_moan",
            "AudioSFX/zombie_explosion1",
            "AudioSFX/zombie_explosion2",
            "AudioSFX/zombie_explosion3",
            "AudioSFX/zombie_growl1",
            "AudioSFX/zombie_growl2",
            "AudioSFX/zombie_growl3",
            "AudioSFX/zombie_growl4",
            "AudioSFX/zombie_impact",
            "AudioSFX/car_collision1",
            "AudioSFX/car_collision2",
            "AudioSFX/pickup_coin",
            "AudioSFX/button_weapon",
            "AudioSFX/info_heavy",
            "AudioSFX/info_popup",
            "AudioSFX/info_slide",
            "AudioSFX/Slash",
            "AudioSFX/ExpBar",
            "AudioSFX/Levelup",

            "AudioSFX/gatling_long",
            "AudioSFX/gatling_hit",
            "AudioSFX/tesla_atk",
            "AudioSFX/tesla_idl",
            "AudioSFX/Laser",
            "AudioSFX/missilelauncher_1",
            "AudioSFX/missilelauncher_2",
            "AudioSFX/flamethrower_loop",
            "AudioSFX/flamethrower_idle",
            "AudioSFX/gravity_atk",
            "AudioSFX/gravity_idl"
        }, AudioClipType.SFX);

        // Set3DSettings reads sources from the clips just loaded, so it must come after both
        // loads.
        Set3DSettings();
    }

    private void Set3DSettings()
    {

        static_audiomanager AudioManager = static_audiomanager.getInstance;

        AudioSource explosion01 = AudioManager.GetAudioSourceFromClipsDictionary("AudioSFX/explosion1");
        if (explosion01 != null)
        {
            // minDistance is the range within which the sound plays at full volume; a clip that
            // was not loaded gives null and is skipped.
            explosion01.minDistance = 10f;
        }

        AudioSource zombie01 = AudioManager.GetAudioSourceFromClipsDictionary("AudioSFX/zombie_explosion1");
        if (zombie01 != null)
        {
            zombie01.minDistance = 5f;
        }

        AudioSource zombie02 = AudioManager.GetAudioSourceFromClipsDictionary("AudioSFX/zombie_explosion2");
        if (zombie02 != null)
        {
            zombie02.minDistance = 5f;
        }

        AudioSource zombie03 = AudioManager.GetAudioSourceFromClipsDictionary("AudioSFX/zombie_explosion3");
        if (zombie03 != null)
        {
            zombie03.minDistance = 5f;
        }
    }

    public string TimeToString(float sec)
    {
        // E.g. 125.7 s gives 2 minutes and 5 seconds, written as "02:05"; parts below 10 get a
        // leading zero.
        int min = Mathf.FloorToInt(sec / secondsInMinutes);
        int seconds = Mathf.FloorToInt(sec) % (int)secondsInMinutes;

        StringBuilder sb = new StringBuilder(string.Empty);

        if (min < 10)
        {
            sb.Append(0);
        }
        sb.Append(min);

        sb.Append(":");

        if (seconds < 10)
        {
            sb.Append(0);
        }
        sb.Append(seconds);

        return sb.ToString();
    }

}
