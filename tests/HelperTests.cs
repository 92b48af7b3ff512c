/*
 * Tests the pooled particles and the small UI, scene, camera and trigger components, each in a
 * scene of its own or, for particles, in the Loader scene. Most tests build their objects through
 * Scene, which starts a fresh test game, registers a "Helpers" scene with the given build
 * callback, loads it and runs one frame. Each test then drives the scene with frames, simulated
 * seconds, input and direct calls, and checks what can be seen afterwards. Find<T> and Receiver
 * are shared by the tests. Every test ends by checking that no error was logged, except the
 * particle test, which expects exactly three errors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;
using static Scenes;
using Object = UnityEngine.Object;

/// <summary>
/// The pooled particles and the small UI, scene and camera components, each on objects as a scene
/// holds them.
/// </summary>
public class HelperTests
{
    // A scene of its own, built as the host builds one, so every field is set before Awake.
    static void Scene(Action build)
    {
        // TestGame.Start comes first so that the registered scene loads into a fresh game. The
        // frame run after loading means each test's first check sees the scene after one update,
        // for example the preloader's first sprite.
        TestGame.Start();
        Engine.RegisterScene("Helpers", build);
        Engine.LoadScene("Helpers");
        Engine.Frame();
    }

    /// <summary>
    /// GameObject.Find returns null for an object that is missing or inactive, so GetComponent then
    /// throws a NullReferenceException. Tests use this only on objects they expect to be active.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // Takes the messages the components send to the object they point at.
    class Receiver : MonoBehaviour
    {
        /// <summary>
        /// Both handlers are private, so Unity's by-name message dispatch is the only way to reach
        /// them. got keeps whichever message arrived last: the name "Action", or the name of the
        /// transform passed to SetTarget.
        /// </summary>
        public string got;
        void Action() { got = "Action"; }
        void SetTarget(Transform t) { got = t.name; }
    }

    [Fact]
    public void ParticlesPlayByNameWithTheirSettingsAndAnUnknownNamePlaysNothing()
    {
        // ParticleManager.instance and its named particles are used only after the Loader scene
        // has run for 15 simulated seconds.
        TestGame.Start("Loader");
        TestGame.Run(15f);
        ParticleManager particles = ParticleManager.instance;
        Transform holder = new GameObject("Holder").transform;
        particles.Play("Nuke", new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f), holder);
        ParticleSystem nuke = holder.GetComponentInChildren<ParticleSystem>();
        Assert.Equal(("Nuke", true, new Vector3(1f, 2f, 3f)), (nuke.name, nuke.isPlaying, nuke.transform.position));
        // Quaternion == allows for tiny floating-point differences, while Assert.Equal would
        // compare the components exactly.
        Assert.True(Quaternion.Euler(0f, 90f, 0f) == nuke.transform.rotation);

        // The arguments 3, 2, red and false are read back as start speed, start size, start color
        // and loop, in that order. A holder is given, so the system can be found by its name under
        // it.
        particles.extra.Play("AirStrike", Vector3.zero, Quaternion.identity, holder, 3f, 2f, Color.red, false);
        ParticleSystem air = holder.Find("AirStrike").GetComponent<ParticleSystem>();
        Assert.Equal((3f, 2f, Color.red, false, true), (air.startSpeed, air.startSize, air.startColor, air.loop, air.isPlaying));
        // Only the speed is given and there is no parent, so the system is found by a scene-wide
        // search. Its size 5 and white color are the values the test expects for the arguments
        // left out.
        particles.extra.Play("AirStrike", Vector3.zero, Quaternion.identity, null, 4f);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.startSpeed == 4f && p.startSize == 5f && p.startColor == Color.white && p.isPlaying);
        // PlayScaled is given a scale of 2, a local position of up and a start delay of 0.5, and
        // all three are read back from the child named PickupWave.
        particles.extra.PlayScaled("PickupWave", holder, holder, Vector3.one * 2f, Vector3.up, true, 0.5f);
        Transform wave = holder.Find("PickupWave");
        Assert.Equal((Vector3.one * 2f, Vector3.up, 0.5f), (wave.localScale, wave.localPosition, wave.GetComponent<ParticleSystem>().startDelay));
        // Layer 5 is Unity's built-in UI layer, and the int 20 becomes a start size of 20.
        particles.play2D.OnWorld("FlashPoint2D", Vector3.zero, true, 20);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "FlashPoint2D" && p.gameObject.layer == 5 && p.startSize == 20f && p.isPlaying);

        // The count of playing systems is taken before the three unknown names. An equal count
        // afterwards shows that none of the three calls started a system. The error lines are
        // trimmed at the end so that a trailing carriage return does not break the comparison.
        int playing = Object.FindObjectsOfType<ParticleSystem>().Count(p => p.isPlaying);
        particles.Play("Unknown", holder);
        particles.extra.Play("Unknown", Vector3.zero, Quaternion.identity, null, 1f);
        particles.play2D.OnWorld("Unknown", Vector3.zero, true, 1);
        Assert.Equal(playing, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.isPlaying));
        // Each unknown name logs the missing particle; nothing else went wrong.
        Assert.Equal(Enumerable.Repeat("Error: this particle return null", 3), TestGame.Output.Split('\n').Where(l => l.StartsWith("Error:")).Select(l => l.TrimEnd()));
    }

    [Fact]
    public void UiHelpersTweenFadePickAndFollow()
    {
        Scene(() =>
        {
            // The camera is tilted 30° so that the HpBar's facing check has a forward direction
            // that is not a plain axis.
            Cam("Camera", null, "MainCamera").transform.rotation = Quaternion.Euler(30f, 0f, 0f);
            Set(Make<Bar>("Bar", null), "statSlider", Make<Slider>("Stat", null));
            Group("Fader", null, 0f).gameObject.AddComponent<GUIFadeScript>();
            Make("Fps", null, typeof(FPSDisplay));
            Group("Box", null, 0f).gameObject.AddComponent<InfoBox>();
            Make("OnScreen", null, typeof(OnScreenManager));
            // The renderer starts at alpha 0. CanvasAlpha is expected to have raised it to 1 by
            // the time it is checked.
            Make<CanvasAlpha>("Alpha", null, typeof(CanvasRenderer)).GetComponent<CanvasRenderer>().SetAlpha(0f);
            Transform icons = Make("Icons", null, typeof(ImageDictionary)).transform;
            // The two icons are added in the order Coins, Defend. The check after
            // PickImage("Defend") depends on that order to expect false, true.
            Img("Coins", icons);
            Img("Defend", icons);
            Img("Fill", Make("HpBar", null, typeof(HpBar)).transform);
            CameraSwitch cameras = Make<CameraSwitch>("Switch", null);
            (cameras.objects, cameras.text) = (new[] { Make("Front", null), Make("Back", null).Off(), Make("Top", null).Off() }, Label("CameraName", null));
            Image ring = Img("Ring", Make("Progress", null).transform);
            Set(ring.transform.parent.gameObject.AddComponent<WorldProgressUI>(), "_image", Img("RingFill", ring.transform, 0f), "_imageParent", ring);
            Transform quest = Make("Quest", null).transform;
            Img("Icon", Make("IconFrame", quest).transform);
            Label("Description", quest);
            Set(quest.gameObject.AddComponent<StageQuestUI>(), "count", Label("Count", quest), "rampageIcon", Img("RampageIcon", quest),
                "coinIcon", Img("CoinIcon", quest), "rescueIcon", Img("RescueIcon", quest), "defendIcon", Img("DefendIcon", quest));
        });
        // The slider reaches 0.8 within two decimals in 0.3 s. After that, the 0.5 call wins and
        // the 0.2 call made right after it is dropped.
        Find<Bar>("Bar").Animate(0.8f);
        TestGame.Run(0.3f);
        Assert.Equal(0.8f, Find<Slider>("Stat").value, 2);
        // A second call within 0.2 s is ignored.
        Find<Bar>("Bar").Animate(0.5f);
        Find<Bar>("Bar").Animate(0.2f);
        TestGame.Run(0.3f);
        Assert.Equal(0.5f, Find<Slider>("Stat").value, 2);

        Find<GUIFadeScript>("Fader").FadeIn(2f);
        TestGame.Run(0.6f);
        Assert.True(Find<CanvasGroup>("Fader").alpha >= 1f);
        Find<GUIFadeScript>("Fader").FadeOut(2f);
        TestGame.Run(0.6f);
        Assert.True(Find<CanvasGroup>("Fader").alpha <= 0f);
        // A fade started while the other still runs takes over instead of stalling against it.
        Find<GUIFadeScript>("Fader").FadeIn(2f);
        TestGame.Run(0.1f);
        Find<GUIFadeScript>("Fader").FadeOut(2f);
        TestGame.Run(0.2f);
        Assert.True(Find<CanvasGroup>("Fader").alpha <= 0f);
        // The FPS text implies a 20 ms frame, since 1000 / 20 = 50 fps.
        Assert.Contains("20.0 ms (50 fps)", Actions.Screen());

        // The info box fades in real time, also while the game is paused.
        InfoBox box = Find<InfoBox>("Box");
        Time.timeScale = 0f;
        box.IsShown(true, 0.5f);
        TestGame.Run(0.6f);
        Assert.Equal(1f, box.GetComponent<CanvasGroup>().alpha);
        box.IsShown(false, 0.5f);
        TestGame.Run(0.6f);
        Assert.False(box.gameObject.activeSelf);
        // Time scale is restored so that the rest of this test runs with scaled time moving again.
        Time.timeScale = 1f;
        bool clicked = false;
        OnScreenManager.instance.OnInfoBoxClick = () => clicked = true;
        // Clicking the box forwards the click to the callback set on OnScreenManager.instance.
        box.OnInfoBoxClick();
        Assert.True(clicked);
        Assert.Equal(1f, Find<CanvasRenderer>("Alpha").GetAlpha());

        ImageDictionary icons = Find<ImageDictionary>("Icons");
        // GetComponentsInChildren leaves out inactive objects by default, so the empty result
        // after "None" means both icons are hidden. The next check passes true to include the
        // inactive icons.
        icons.PickImage("None");
        Assert.Empty(icons.GetComponentsInChildren<Image>());
        icons.PickImage("Defend");
        Assert.Equal(new[] { false, true }, icons.GetComponentsInChildren<Image>(true).Select(i => i.gameObject.activeSelf));

        HpBar hp = Find<HpBar>("HpBar");
        // The value appears as the X scale of the first child after a frame. The bar turns to face
        // along the camera's backward direction, using the camera's up.
        hp.ChangeValue(0.4f);
        Engine.Frame();
        Assert.Equal(0.4f, hp.transform.GetChild(0).localScale.x);
        Assert.True(Quaternion.LookRotation(-Camera.main.transform.forward, Camera.main.transform.up) == hp.transform.rotation);

        CameraSwitch cameras = Find<CameraSwitch>("Switch");
        Assert.Equal("Front", cameras.text.text);
        cameras.NextCamera();
        Assert.Equal(new[] { false, true, false }, cameras.objects.Select(o => o.activeSelf));
        cameras.NextCamera();
        cameras.NextCamera();
        Assert.Equal(("Front", true), (cameras.text.text, cameras.objects[0].activeSelf));

        WorldProgressUI progress = Find<WorldProgressUI>("Progress");
        Transform target = Make("Target", null).At(3f, 0f, 4f).transform;
        // The ring follows the target at (3, 0, 4) after a frame. Reset(null) then removes the
        // fill image from the scene.
        progress.SetParent(target);
        progress.UpdateProgress(0.3f);
        Engine.Frame();
        Assert.Equal((target.position, 0.3f), (progress.transform.position, Find<Image>("RingFill").fillAmount));
        progress.Reset(null);
        Assert.Null(GameObject.Find("RingFill"));

        // Passing false as the last argument shows the description in gray and leaves CoinIcon
        // unfound.
        Find<StageQuestUI>("Quest").SetStageQuestUIInfo(ZombieCityMissionType.Coins, "Collect 5 coins", 5, false);
        Assert.Equal(("Collect 5 coins", Color.gray), (Find<Text>("Description").text, Find<Text>("Description").color));
        Assert.Null(GameObject.Find("CoinIcon"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void PreloadersUseTheirAssetsThenClearUp()
    {
        (Sprite first, Sprite last, Font font) = (new Sprite(), new Sprite(), new Font());
        (Image image, Text text) = (null, null);
        Scene(() =>
        {
            // The preloader is given two sprites and two fonts, and the 3D preloader gets two
            // materials and its own camera. The checks expect one sprite or font per frame, with
            // the last material left on the quad.
            UIPreloader ui = Make<UIPreloader>("UIPreloader", null);
            (ui.preloaderText, ui.preloaderImage) = (text = Label("PreloadText", ui.transform), image = Img("PreloadImage", ui.transform));
            (ui.spritesToLoad, ui.fontsToLoad) = (new[] { first, last }, new[] { font, new Font() });
            Preloader preloader = Make<Preloader>("Preloader", null);
            preloader.quad = Make<MeshRenderer>("Quad", preloader.transform);
            (preloader.materialsToLoad, preloader.preloaderCamera) = (new[] { Mat("First"), Mat("Last") }, Cam("PreloadCamera", null));
            // A single EventSystem remains afterwards. The menu prefab is spawned under Unity's
            // "(Clone)" name.
            Make<EventSystemChecker>("Checker", null).eventSystem = Prefab("EventSystem", typeof(EventSystem));
            Make<MenuSceneLoader>("MenuLoader", null).menuUI = Prefab("MenuUI");
        });
        // Each sprite, and each font with each letter group, is shown for a frame.
        Assert.Same(first, image.sprite);
        Engine.Frame();
        Assert.Same(last, image.sprite);
        Engine.Frame();
        // The first font is shown with the first letter group, so the text starts with "abc".
        Assert.True(text.font == font && text.text.StartsWith("abc"));
        TestGame.Run(0.2f);
        Assert.Null(GameObject.Find("UIPreloader"));
        Assert.Equal("Last", Find<MeshRenderer>("Quad").material.name);
        Assert.Null(GameObject.Find("PreloadCamera"));
        Assert.NotNull(GameObject.Find("MenuUI(Clone)"));
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        TestGame.Run(5f);
        // The quad is still present at 0.2 s but gone by 5 s.
        Assert.Null(GameObject.Find("Quad"));
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void LevelResetsAndTheSceneLoaderReloadTheScene()
    {
        // One object carries all three reset components, with the pause menu as its child. Each of
        // the three routes below must reload the scene.
        Scene(() => Make("PauseMenu", Make("Reset", null, typeof(LevelReset), typeof(RCCResetScene), typeof(SceneAndURLLoader)).transform, typeof(PauseMenu)));
        GameObject scene = GameObject.Find("Reset");
        Actions.Click(scene);
        Engine.Frame();
        // Unity's == reports a destroyed object as null, so the reference held from before the
        // reload compares equal to null once the scene is replaced.
        Assert.True(scene == null);

        scene = GameObject.Find("Reset");
        Input.PressKey(KeyCode.R);
        TestGame.Run(0.1f);
        Assert.True(scene == null);

        scene = GameObject.Find("Reset");
        // The scene is loaded while time is paused. The check after the reload expects timeScale
        // to be back at 1.
        Time.timeScale = 0f;
        Find<SceneAndURLLoader>("Reset").SceneLoad("Helpers");
        Engine.Frame();
        Assert.True(scene == null && Time.timeScale == 1f);
        // Opening a URL appears only as an "OpenURL" line in the test output.
        Find<SceneAndURLLoader>("Reset").LoadURL("http://example.org");
        Assert.Contains("OpenURL http://example.org", TestGame.Output);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void SceneHelpersSetUpTheirObjects()
    {
        Scene(() =>
        {
            Make("Sign", Make("Enabler", null, typeof(Enabler)).transform, typeof(MeshRenderer));
            GameObject options = Make("Options", null);
            for (int i = 0; i < 3; i++) Make("Option" + i, options.transform);
            options.AddComponent<GetRandomChild>();
            LightFlicker flicker = Make<LightFlicker>("Flicker", null, typeof(Light));
            (flicker.smoothFlicker, flicker.minFlicker, flicker.maxFlicker, flicker.updatePerSec) = (false, 2f, 4f, 10f);
            Rain rain = Make<Rain>("Rain", null);
            (rain.lighter, rain.rainSheet) = (Make<MeshRenderer>("Lighter", rain.transform), Make<ParticleSystem>("Sheet", rain.transform));
            (rain.onDurationMin, rain.onDurationMax, rain.offDurationMin, rain.offDurationMax) = (0.1f, 0.1f, 0.1f, 0.1f);
            CreatePath path = Make<CreatePath>("Path", null);
            (path.original, path.target) = (new[] { Make("From", null).At(1f, 0f, 2f) }, new[] { Make("To", null) });
            StageZombie figure = Make<StageZombie>("Figure", null);
            figure.zombieType = ZombieType.Brute;
            foreach (string kind in new[] { "Brute", "Ranged", "Suicide", "Walker" }) Make<Animation>(kind, figure.transform).clip = new AnimationClip();
            StageZombie late = Make<StageZombie>("LateFigure", null);
            (late.zombieType, late.enabled) = (ZombieType.Brute, false);
            foreach (string kind in new[] { "Brute", "Ranged", "Suicide", "Walker" }) Make<Animation>(kind, late.transform).clip = new AnimationClip();
            Make("Head", null, typeof(Animator), typeof(HeadForceAnimator));
            Make("Sky", null, typeof(RotateCameraInEdit), typeof(BuildingLot), typeof(StageWorld));
            Make("Optimizer", null, typeof(ParticleSystem), typeof(ParticleOptimizer));
            Cam("Camera", null);
        });
        Enabler enabler = Find<Enabler>("Enabler");
        (enabler.value, enabler.isDirty) = (false, true);
        Engine.Frame();
        Assert.False(Find<MeshRenderer>("Sign").enabled);
        // Skip(1) drops the Options object's own transform, which GetComponentsInChildren
        // includes, so exactly one of the three options remains active.
        Assert.Single(GameObject.Find("Options").GetComponentsInChildren<Transform>().Skip(1));

        Light light = Find<Light>("Flicker");
        // The flicker is not smooth, with intensity between 2 and 4 and 10 updates per second.
        // After 0.2 s the intensity must lie in that range and differ from the first reading.
        float first = light.intensity;
        TestGame.Run(0.2f);
        Assert.InRange(light.intensity, 2f, 4f);
        Assert.NotEqual(first, light.intensity);

        Rain rain = Find<Rain>("Rain");
        // All on and off durations are 0.1 s, so the lighter flips its enabled state within one
        // 0.1 s run. SetRain(false) then stops both the sheet and the lightning.
        rain.SetRain(true, true);
        bool lit = rain.lighter.enabled;
        TestGame.Run(0.1f);
        Assert.True(rain.rainSheet.isPlaying && lit != rain.lighter.enabled);
        rain.SetRain(false);
        Assert.False(rain.rainSheet.isPlaying || rain.isLightning);

        // CreatePath moves each target to its original's position, here (1, 0, 2), and the
        // original is gone afterwards.
        Assert.Equal(new Vector3(1f, 0f, 2f), GameObject.Find("To").transform.position);
        Assert.Null(GameObject.Find("From"));
        // Only the child animation that matches the figure's Brute type remains, and its clip is
        // set to loop.
        Assert.Equal(new[] { "Brute" }, GameObject.Find("Figure").GetComponentsInChildren<Animation>().Select(a => a.name));
        Assert.Equal(WrapMode.Loop, Find<Animation>("Brute").clip.wrapMode);
        // A figure switched off in the scene shows its one figure once switched on.
        Find<StageZombie>("LateFigure").enabled = true;
        Engine.Frame();
        Assert.Equal(new[] { "Brute" }, GameObject.Find("LateFigure").GetComponentsInChildren<Animation>().Select(a => a.name));
        Assert.True(Find<Animator>("Head").GetBool("isShown"));
        Transform sky = GameObject.Find("Sky").transform;
        // The expected rotation is computed before the frame, so a single frame must turn the sky
        // by 1° about Y.
        Quaternion turned = sky.rotation * Quaternion.Euler(0f, 1f, 0f);
        Engine.Frame();
        Assert.True(turned == sky.rotation);
        Assert.Same(sky.GetComponent<StageWorld>(), StageWorld.instance);

        BuildingLot lot = sky.GetComponent<BuildingLot>();
        GameObject building = Make("Building", null).At(5f, 0f, 5f);
        // The first building is reparented at zero local position. The second assignment leaves
        // Other unparented, because the lot already holds a building.
        lot.AssignBuildingToLot(building);
        lot.AssignBuildingToLot(Make("Other", null));
        Assert.Equal((sky, Vector3.zero, null), (building.transform.parent, building.transform.localPosition, GameObject.Find("Other").transform.parent));
        // Removing the building destroys it and clears hasBuilding.
        lot.RemoveBuildingFromLot();
        Assert.True(building == null && !lot.hasBuilding);

        // The looping smoke plays while a camera sees it.
        ParticleSystem particle = Find<ParticleSystem>("Optimizer");
        // The smoke is already at least half a lifetime into playing. Disabling the only camera
        // stops it on the next frame.
        Assert.True(particle.isPlaying && particle.time >= particle.startLifetime * 0.5f);
        Find<Camera>("Camera").enabled = false;
        Engine.Frame();
        Assert.False(particle.isPlaying);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void CameraHelpersFollowTheCarAndActOnWhatTheyPointAt()
    {
        Scene(() =>
        {
            // The main camera sits 10 units up and looks straight down, so a ray from the screen
            // centre meets the ground at the origin.
            Cam("Camera", null, "MainCamera").gameObject.At(0f, 10f, 0f).transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            Box(Make("Ground", null, typeof(Receiver)), new Vector3(20f, 1f, 20f), false);
            Make("Target", null, typeof(PlaceTargetWithMouse)).GetComponent<PlaceTargetWithMouse>().setTargetOn = GameObject.Find("Ground");
            Make("CameraTarget", Make("Car", null, typeof(Rigidbody)).transform, typeof(CarCameraTarget)).At(0f, 2f, 0f).transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
            Make<RCCChildFixedCam>("FixedCam", null).player = Make("Player", null).At(10f, 0f, 0f).transform;
            Make("EnterExit", null, typeof(RCCEnterExitCamera)).At(0f, 5f, -5f);
            Box(Make("Door", null, typeof(Receiver)).At(0f, 5f, -3.5f), Vector3.one, false);
        });
        // The camera target turns with the car and eases out with its speed, widening the view.
        CarCameraTarget target = Find<CarCameraTarget>("CameraTarget");
        target.InitializeCarCamera();
        target.transform.parent.rotation = Quaternion.Euler(0f, 90f, 0f);
        Find<Rigidbody>("Car").velocity = new Vector3(10f, 0f, 0f);
        // The car is turned 90° and moves at 10 along X. After 3 s the target matches the car's
        // rotation, sits 9 units out on local Z, and the field of view has widened to 65.
        TestGame.Run(3f);
        Assert.True(Quaternion.Euler(0f, 90f, 0f) == target.transform.rotation);
        Assert.Equal(9f, target.transform.localPosition.z, 1);
        Assert.Equal(65f, Camera.main.fieldOfView, 1);
        // The fixed camera looks at the player at (10, 0, 0), so its forward becomes world right.
        Assert.True(Vector3.right == Find<Transform>("FixedCam").forward);

        // The door lies 1.5 units straight ahead along +Z of the unrotated EnterExit object, so
        // pressing E sends it the Action message.
        Input.PressKey(KeyCode.E);
        TestGame.Run(0.1f);
        Assert.Equal("Action", Find<Receiver>("Door").got);

        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        // With the button held at the screen centre, the target moves to (0, 2, 0). The ground
        // receives SetTarget with that transform, so it records "Target".
        Input.SetMouseButton(0, true);
        TestGame.Run(0.1f);
        Assert.True(new Vector3(0f, 2f, 0f) == GameObject.Find("Target").transform.position);
        Assert.Equal("Target", Find<Receiver>("Ground").got);
        TestGame.AssertNoErrors();
    }

    [Fact]
    public void TriggersReportThePlayerCarOncePerActivation()
    {
        Scene(() =>
        {
            // The car is tagged Player and has a solid box. Its detector is a trigger sphere of
            // radius 2, and the Enemy-tagged zombie starts 10 units behind it.
            GameObject car = Make("Car", null, typeof(Rigidbody), typeof(Car), typeof(VehicleHealth));
            car.tag = "Player";
            Box(car, new Vector3(2f, 1.5f, 4f), false);
            Ball(Make("Detector", car.transform, typeof(EnemyDetector)), 2f, true);
            GameObject zombie = Make("Zombie", null).At(0f, 0f, -10f);
            zombie.tag = "Enemy";
            Ball(zombie, 0.5f, false);
            Box(Make("Survivor", null, typeof(DeliverCollision)).At(0f, 0f, 10f), Vector3.one * 2f, true);
            Box(Make("Checker", null, typeof(RampChecker)).At(0f, 0f, 20f), Vector3.one * 2f, true);
        });
        int hits = 0, delivered = 0, crossed = 0;
        // In place of the car's own handler, whose blood needs the Game scene's HUD.
        Find<EnemyDetector>("Detector").OnEnemyCollided = () => hits++;
        Find<DeliverCollision>("Survivor").OnPlayerCollided += t => delivered++;
        Find<RampChecker>("Checker").Crossed = () => crossed++;
        // Moving the zombie to z = 1 puts it inside the detector sphere, which gives exactly one
        // hit.
        GameObject.Find("Zombie").transform.position = new Vector3(0f, 0f, 1f);
        Engine.Frame();
        Assert.Equal(1, hits);

        Transform car = GameObject.Find("Car").transform;
        GameObject[] triggers = { GameObject.Find("Survivor"), GameObject.Find("Checker") };
        for (int round = 1; round <= 2; round++)
        {
            // Each round enters the survivor trigger and the checker trigger twice each, yet every
            // counter rises by only one. Switching each trigger off and on re-arms it, so the
            // counts reach 2 in the second round.
            foreach (float z in new[] { 10f, 0f, 10f, 20f, 0f, 20f, 0f }) { car.position = new Vector3(0f, 0f, z); Engine.Frame(); }
            Assert.Equal((round, round), (delivered, crossed));
            foreach (GameObject t in triggers) { t.SetActive(false); t.SetActive(true); }
        }
        TestGame.AssertNoErrors();
    }
}
