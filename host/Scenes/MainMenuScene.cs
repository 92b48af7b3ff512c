using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// MainMenu (and StageSelect, the same scene): the menu, the garage, the settings and the stage map
/// (CameraHolder, StageArea with its road, StageSelectManager and the StageSelectPopup).
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        Make<RenderBoard>("RenderBoard", null).currentMaterial = Mat("BoardMenu");
        // Kept across scenes, so the first menu makes the only one.
        if (StageDataHolder.Instance == null)
        {
            Make("StageDataHolder", null, typeof(StageDataHolder));
        }

        ShareProjectionSize worldCamera = WorldCamera();
        GameObject mainCamera = Cam("MainCamera", null, "MainCamera").gameObject.At(0f, 10f, -10f);
        Canvas menu = Canvas("MenuCanvas");
        GameObject garage = Garage();
        GameObject settings = Settings();
        Label("MenuTitle", menu.transform, "MAIN MENU");
        Btn("Play", menu.transform, () => CameraHolder.instance.SwitchSetup(false));
        Btn("Garage", menu.transform, () => garage.SetActive(true));
        Btn("Settings", menu.transform, () => OpenSettings(settings));

        Canvas stageUi = Canvas("StageCanvas");
        StageSelectPopup popup = Popup(stageUi.transform);
        Btn("Back", stageUi.transform, () => popup.Hide(true));
        Btn("Menu", stageUi.transform, popup.GoToMenu);

        StageArea area = Map(worldCamera.buttonCam, popup);
        Set(Make<CameraHolder>("CameraHolder", null),
            "worldCamera", worldCamera,
            "mainCamera", mainCamera,
            "stageUIObject", stageUi.gameObject,
            "mainUIObject", menu.gameObject,
            "mainRendererMat", Mat("BoardMenu"),
            "stageRendererMat", Mat("BoardStage"),
            "canvas", area.transform.GetChild(1).GetComponent<Canvas>());
        Set(Make<StageSelectManager>("StageSelectManager", null), "stageArea", area);
    }

    /// <summary>
    /// The map camera: its first child is the colour mask camera; it pans over the board.
    /// </summary>
    static ShareProjectionSize WorldCamera()
    {
        Camera cam = Cam("WorldCamera", null);
        cam.gameObject.At(36f, 50f, 0f);
        cam.orthographic = true;
        cam.orthographicSize = 28f;
        Camera mask = Cam("ColorMaskCamera", cam.transform);
        ShareProjectionSize shared = cam.gameObject.AddComponent<ShareProjectionSize>();
        shared.sharedCamera = new[] { mask };
        shared.buttonCam = Cam("ButtonCamera", cam.transform);
        cam.gameObject.AddComponent<CameraFocus>();
        CameraPan pan = cam.gameObject.AddComponent<CameraPan>();
        pan.mat = Mat("MapEffects");
        pan.weathers = new[] { new WeatherSettings(), new WeatherSettings(), new WeatherSettings(), new WeatherSettings() };
        pan.botleftBounds = new Vector2(0f, -20f);
        pan.topRightBounds = new Vector2(72f, 20f);
        return shared;
    }

    /// <summary>
    /// The stage area: child 0 the stage points, child 1 the world canvas (stage buttons), the road
    /// (a Bezier curve) and the player walking along it.
    /// </summary>
    static StageArea Map(Camera buttonCamera, StageSelectPopup popup)
    {
        GameObject go = Make("StageArea", null);
        int[] pathIndex = { 2, 5, 8, 11 };
        PathIndexer indexer = Make<PathIndexer>("Stages", go.transform);
        indexer.pathIndex = pathIndex;
        indexer.points = new Transform[pathIndex.Length];
        for (int i = 0; i < pathIndex.Length; i++)
        {
            indexer.points[i] = Make("StagePoint" + (i + 1), indexer.transform).At(pathIndex[i] * 4f + 12f, 0f, 0f).transform;
        }
        // Drawn by the map's button camera, so only seen on the map.
        Canvas worldCanvas = Canvas("WorldCanvas", go.transform);
        worldCanvas.worldCamera = buttonCamera;
        Make("StageButtons", worldCanvas.transform);
        // Shown once a stage is picked: back to the whole area.
        Button areaButton = Btn("AreaButton", worldCanvas.transform, () => popup.Hide());
        areaButton.gameObject.SetActive(false);

        BezierCurve road = Make<BezierCurve>("RoadPath", go.transform);
        road.points = new Vector3[19];
        for (int i = 0; i < road.points.Length; i++)
        {
            road.points[i] = new Vector3(i * 4f, 0f, i % 3 == 1 ? 3f : (i % 3 == 2 ? -3f : 0f));
        }
        GameObject player = Make("Player", go.transform, typeof(StagePlayer));
        Set(player.AddComponent<RoadMovement>(), "curve", road, "shifter", Make("Shifter", player.transform).transform);

        GameObject flag = Prefab("Flag");
        Make("Cloth", flag.transform, typeof(SpriteRenderer));
        Make("Done", flag.transform);
        GameObject button = Prefab("StageButton", typeof(Image), typeof(Button));
        Set(button.AddComponent<StageButton>(), "numberText", Label("Number", button.transform));
        StageArea area = go.AddComponent<StageArea>();
        area.completed = Prefab("Completed");
        area.inCompleted = Prefab("InCompleted");
        area.flag = flag;
        area.zombiePrefab = Prefab("ZombieFigure");
        area.defendPrefab = Prefab("DefendFigure");
        area.rescuePrefab = Prefab("RescueFigure");
        area.buttonPrefab = button;
        area.areaButton = areaButton;
        return area;
    }

    /// <summary>
    /// The stage popup, under a canvas with the animator that opens it: name (with its shadow),
    /// time, reward, main and side quests, stars, and the Ride, Hide and Next buttons.
    /// </summary>
    static StageSelectPopup Popup(Transform stageUi)
    {
        Transform holder = Make("PopupHolder", stageUi, typeof(Canvas), typeof(Animator)).transform;
        GameObject go = Make("StageSelectPopup", holder, typeof(CanvasGroup));
        var stars = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            stars.Add(Label("Star" + i, go.transform, "*").gameObject.Off());
        }
        StageSelectPopup popup = go.AddComponent<StageSelectPopup>();
        Set(popup,
            "stageNameText", Shadowed("StageName", go.transform),
            "rewardText", Label("Reward", go.transform),
            "stageTime", Label("StageTime", go.transform),
            "mainQuest", Quest("MainQuest", go.transform),
            "sideQuests", new[] { Quest("SideQuest1", go.transform), Quest("SideQuest2", go.transform) },
            "stars", stars,
            "popup", go.GetComponent<CanvasGroup>(),
            "backButton", Btn("Hide", go.transform, () => popup.Hide()).transform,
            "nextButton", Btn("Next", go.transform, popup.NextButton).transform);
        Btn("Ride", go.transform, popup.OnClickRide);
        return popup;
    }

    // A quest row: child 0 the icon frame with its icon, child 1 the description, then the count.
    static StageQuestUI Quest(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        Img(name + "Icon", Make(name + "IconFrame", go.transform).transform);
        Label(name + "Text", go.transform);
        return Set(go.AddComponent<StageQuestUI>(),
            "count", Label(name + "Count", go.transform),
            "rampageIcon", Img("RampageIcon", go.transform),
            "coinIcon", Img("CoinIcon", go.transform),
            "rescueIcon", Img("RescueIcon", go.transform),
            "defendIcon", Img("DefendIcon", go.transform));
    }

    /// <summary>
    /// The garage: the menu car with its weapon models (each labelled with its name) and the
    /// buttons that cycle them; shut until the menu's Garage button opens it.
    /// </summary>
    static GameObject Garage()
    {
        GameObject go = Canvas("GarageCanvas").gameObject.Off();
        GameObject car = Make("MenuCar", go.transform, typeof(MeshRenderer));
        var weapons = Weapons(Make("CarWeapons", car.transform).transform, "MainWeapon", "Gatling", "Laser", "TeslaCoil", "MissileLauncher", "Flamethrower");
        var sides = Weapons(Make("SideWeapons", car.transform).transform, "SideWeapon", "Gatling", "Flamethrower", "MissileLauncher");
        Make("WheelWeapons", car.transform);
        Set(car.AddComponent<MainMenuCar>(),
            "mainWeaponParent", car.transform.Find("CarWeapons"),
            "sideWeaponParent", car.transform.Find("SideWeapons"),
            "meshRen", car.GetComponent<MeshRenderer>());
        CarWeaponUI ui = Set(go.AddComponent<CarWeaponUI>(), "weapons", weapons, "sideWeapons", sides);
        Btn("WeaponLeft", go.transform, () => ui.ChangePrimaryWeapon(true));
        Btn("WeaponRight", go.transform, () => ui.ChangePrimaryWeapon(false));
        Btn("SideLeft", go.transform, () => ui.ChangeSecondaryWeapon(true));
        Btn("SideRight", go.transform, () => ui.ChangeSecondaryWeapon(false));
        Btn("GarageBack", go.transform, ui.Back);
        return go;
    }

    static List<GameObject> Weapons(Transform parent, string label, params string[] names)
    {
        var list = new List<GameObject>();
        foreach (string name in names)
        {
            GameObject w = Make(name, parent, typeof(MainMenuWeapon));
            Label(label, w.transform, name);
            // Only the first side weapon shows before a choice is made.
            w.SetActive(list.Count == 0 || label == "MainWeapon");
            list.Add(w);
        }
        return list;
    }

    /// <summary>
    /// The settings panel, a prefab: closing destroys the panel, so the Settings button makes a new
    /// one each time.
    /// </summary>
    static GameObject Settings()
    {
        GameObject go = Prefab("SettingsCanvas", typeof(Canvas));
        SettingsManager settings = go.AddComponent<SettingsManager>();
        Slider bgm = Make<Slider>("BGM", go.transform);
        Slider sfx = Make<Slider>("SFX", go.transform);
        Btn("CloseSettings", go.transform);
        return Set(settings, "bgmSlider", bgm, "sfxSlider", sfx).gameObject;
    }

    // Unity would remap the panel's own listeners into the copy; the stand-in's copy keeps none,
    // so they are added here.
    static void OpenSettings(GameObject prefab)
    {
        Transform panel = Object.Instantiate(prefab).transform;
        SettingsManager settings = panel.GetComponent<SettingsManager>();
        panel.Find("BGM").GetComponent<Slider>().onValueChanged.AddListener(v => settings.OnBGMValueChanged());
        panel.Find("SFX").GetComponent<Slider>().onValueChanged.AddListener(v => settings.OnSFXValueChanged());
        panel.Find("CloseSettings").GetComponent<Button>().onClick.AddListener(settings.OnClickClose);
    }
}
