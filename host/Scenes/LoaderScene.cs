/*
 * Builds the Loader scene. It first makes the objects kept across scenes: the transition manager,
 * the on-screen canvas, the on-camera canvas with its reward panel, the PoolMaster with its pools
 * under an inactive holder, and the world UI. The Loader object comes last, placed on the
 * on-screen canvas that OnScreenCanvas returns. Every pool and the MultiPoolManager are marked for
 * manual initialization, and the Loader receives the PoolMaster as multiPool.
 */
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The first scene: the transition manager, the on-screen and on-camera canvases, the PoolMaster and
/// the world UI, all kept across scenes, and the Loader that fills them and opens MainMenu.
/// </summary>
public static class LoaderScene
{
    public static void Build()
    {
        Make("TransitionManager", null, typeof(TransitionManager));
        Transform onScreen = OnScreenCanvas();
        OnCameraCanvas();
        // This PoolMaster object is the one handed to the Loader as multiPool.
        GameObject poolMaster = PoolMaster();
        WorldUi();

        // On the kept on-screen canvas, so it can switch itself off once MainMenu shows.
        Transform loader = Make("Loader", onScreen).transform;
        Set(loader.gameObject.AddComponent<Loader>(),
            "splash", Img("Splash", loader),
            "Loading", Img("LoadingBar", loader),
            "fill", Img("LoaderFill", loader),
            "text", Label("LoaderText", loader),
            "multiPool", poolMaster);
    }

    static Transform OnScreenCanvas()
    {
        Canvas canvas = Canvas("OnScreenCanvas");
        // Loader switches it on first thing.
        canvas.enabled = false;
        Transform t = canvas.transform;

        // The navigation bar starts off. The coin, rank and level labels below are its children.
        GameObject navigationBar = Make("NavigationBar", t).Off();
        CanvasGroup shade = Group("Shade", t, 0f);
        shade.gameObject.AddComponent<Image>();
        CanvasGroup middleText = Group("MiddleText", t, 0f);
        Label("MiddleTextLabel", middleText.transform, "FREE GIFT");
        CanvasGroup loading = Group("LoadingScreen", t, 0f);
        Set(loading.gameObject.AddComponent<LoadingScreen>(), "fill", Img("LoadingFill", loading.transform));

        // C# evaluates arguments left to right, so InfoBox("InfoIcon", t) has already made its
        // object when Icons looks it up with t.Find, and the same holds for InfoIconSmall.
        // Swapping either pair would make Find return null.
        Set(canvas.gameObject.AddComponent<OnScreenManager>(),
            "canvas", canvas,
            "infoBox", InfoBox("InfoBox", t),
            "infoIcon", InfoBox("InfoIcon", t),
            "infoIconImages", Icons(t.Find("InfoIcon")),
            "infoIconSmall", InfoBox("InfoIconSmall", t),
            "infoIconSmallImages", Icons(t.Find("InfoIconSmall")),
            "coinText", Label("Coins", navigationBar.transform),
            "titleText", Label("Rank", navigationBar.transform),
            "levelText", Label("Level", navigationBar.transform),
            "navigationBar", navigationBar,
            "navigationBarBack", Make("NavigationBarBack", t, typeof(Image)).Off(),
            "shade", shade,
            "middleText", middleText,
            "buttonBlocker", Make("ButtonBlocker", t, typeof(Image)).Off());
        return t;
    }

    // A box faded out, with its title, description, pages and icon.
    static InfoBox InfoBox(string name, Transform parent)
    {
        // Each part is named after its box. For example, InfoBox("InfoIcon") makes InfoIconTitle,
        // InfoIconDescription, InfoIconPages and InfoIconIcon.
        CanvasGroup g = Group(name, parent, 0f);
        return Set(g.gameObject.AddComponent<InfoBox>(),
            "title", Label(name + "Title", g.transform),
            "description", Label(name + "Description", g.transform),
            "pages", Label(name + "Pages", g.transform),
            "icon", Img(name + "Icon", g.transform));
    }

    // The icons a box picks from by name.
    static ImageDictionary Icons(Transform box)
    {
        ImageDictionary icons = Make<ImageDictionary>("Icons", box);
        // Five images named Success, Rampage, Coins, Defend and Rescue become children of Icons.
        foreach (string icon in new[] { "Success", "Rampage", "Coins", "Defend", "Rescue" })
        {
            Img(icon, icons.transform);
        }
        return icons;
    }

    static void OnCameraCanvas()
    {
        Canvas canvas = Canvas("OnCameraCanvas");
        CameraCanvas cameraCanvas = Make<CameraCanvas>("CameraCanvas", canvas.transform);
        RewardPanel panel = Make<RewardPanel>("RewardPanel", cameraCanvas.transform);
        // The RewardsManager sits on the panel's own object, and the panel is pointed back at it.
        RewardsManager rewards = Set(panel.gameObject.AddComponent<RewardsManager>(), "countText", Label("RewardCount", panel.transform));
        panel._rewardManager = rewards;
        // The handler looks up OnCameraManager.instance only when clicked, so it can refer to the
        // manager added below.
        Btn("CloseRewards", panel.transform, () => OnCameraManager.instance.ShowOnCameraCanvas(false));
        cameraCanvas.rewardPanel = panel;
        // This pool sits on the camera canvas, outside the PoolMaster's Pools holder, with a
        // buffer of 5 RewardItem copies.
        cameraCanvas.rewardPool = Pool<RewardPool>(cameraCanvas.gameObject, 5, Prefab("RewardItem", typeof(Image)));
        Set(canvas.gameObject.AddComponent<OnCameraManager>(), "cameraCanvas", cameraCanvas, "buttons", new Button[0]);
    }

    /// <summary>
    /// The PoolMaster: its pools, children of an inactive holder that the loader switches on, in
    /// the order MultiPoolManager.ManualInitializePools counts them, then the city pools.
    /// </summary>
    static GameObject PoolMaster()
    {
        GameObject master = Make("PoolMaster", null);
        GameObject pools = Make("Pools", master.transform).Off();
        // The particle pool alone takes several prefabs, four of them with a buffer of 3. Each
        // pool after it takes one prefab or one Prefabs entry.
        Pool<ParticlePool>(pools, 3, Particle("Nuke"), Particle("AirStrike"), Particle("PickupWave"), Particle("FlashPoint2D"));
        Pool<LaserSparkPool>(pools, 5, Prefab("LaserSpark"));
        Pool<BulletPool>(pools, 10, Prefab("Bullet"));
        Pool<FlamePool>(pools, 5, Prefab("Flame"));
        Pool<MissilePool>(pools, 5, Prefab("Missile"));
        Pool<MissionPool>(pools, 2, Prefabs.Missions);
        Pool<BlockPool>(pools, 10, Prefabs.CityBlock);
        Pool<WeaponPickupPool>(pools, 5, Prefabs.Pickups);
        Pool<WorldTextPool>(pools, 10, Prefabs.WorldText);
        Pool<WorldUiIndicatorPool>(pools, 5, Prefabs.Indicator);
        Pool<LootPatternPool>(pools, 10, Prefabs.CoinPattern);
        // The city objects pool gets the same center, side and exit prefabs as the Game scene's
        // BlockFactory.
        Set(Make<CityObjects.CityObjectsPool>("CityObjectsPool", pools.transform),
            "centerBlockPrefabs", new[] { Prefabs.CenterBlock },
            "sideBlockPrefabs", new[] { Prefabs.SideBlock },
            "exitPrefabs", new[] { Prefabs.Exit });
        Set(master.AddComponent<MultiPoolManager>(), "poolParent", pools, "childComponents", new Component[0], "manualInitialize", true);
        return master;
    }

    // Filled by hand (the loader), not when first enabled.
    static T Pool<T>(GameObject holder, int buffer, params GameObject[] prefabs) where T : Component
    {
        // For example, Pool<BulletPool>(pools, 10, bullet) makes a child named "BulletPool" under
        // the holder, with the one bullet prefab and a defaultBuffer of 10.
        return Set(Make<T>(typeof(T).Name, holder.transform), "prefabs", prefabs, "defaultBuffer", buffer, "manualInitialize", true);
    }

    static GameObject Particle(string name)
    {
        return Prefab(name, typeof(ParticleSystem));
    }

    static void WorldUi()
    {
        Canvas canvas = Canvas("WorldUI");
        // One ProgressUI lives in the canvas, and a second one is built as a prefab for WorldUI.
        // ProgressUi returns the object it was given, so it can be passed straight on.
        ProgressUi(Make("ProgressUI", canvas.transform));
        Set(canvas.gameObject.AddComponent<WorldUI>(), "progressUI_Prefab", ProgressUi(Prefab("ProgressUI")));
    }

    // The progress ring: a frame holding its fill.
    static GameObject ProgressUi(GameObject go)
    {
        // The ring starts switched off. The fill is the ring's child, so hiding the ring hides
        // both.
        Image ring = Img("Ring", go.transform);
        ring.gameObject.SetActive(false);
        Set(go.AddComponent<WorldProgressUI>(), "_image", Img("RingFill", ring.transform, 0f), "_imageParent", ring);
        return go;
    }
}
