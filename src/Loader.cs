/*
 * Drives a startup loading screen as a chain of coroutines. It builds the on-screen canvas, then
 * the on-camera canvas and its reward pool, then the shared pools, updating a fill bar and status
 * text between stages. Each stage starts the next and yields Yielders.EndOfFrame between steps, so
 * the work is spread over frames. At the end it switches to the main menu scene, deactivates its
 * own GameObject and sets hasLoaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class Loader : MonoBehaviour
{
    public static int MinFPS = 30;

    [SerializeField]
    private Image splash;

    [SerializeField]
    private Image Loading;

    [SerializeField]
    private Image fill;

    [SerializeField]
    private Text text;

    public GameObject multiPool;

    private bool hasLoaded;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

	void Start ()
    {
        // hasLoaded is set only at the end of the chain, so the chain is skipped once it has been
        // set.
        if (!hasLoaded)
        {
            StartCoroutine(LoadOnScreenCanvas());
        }
    }

    private IEnumerator LoadOnScreenCanvas()
    {
        Debug.Log("Start Loading Screen Canvas");
        fill.fillAmount = 1;
        text.text = "DRAWING UI";

        OnScreenManager.instance.InitializeCanvas();
        yield return Yielders.EndOfFrame;

        // Each info widget is shown and then hidden once with empty content, one frame apart.
        OnScreenManager.instance.SetInfoBox(string.Empty, string.Empty, string.Empty, true, 0);
        yield return Yielders.EndOfFrame;
        OnScreenManager.instance.SetInfoBox(string.Empty, string.Empty, string.Empty, false, 0);
        yield return Yielders.EndOfFrame;

        OnScreenManager.instance.SetInfoIcon(string.Empty, true, true);
        yield return Yielders.EndOfFrame;
        OnScreenManager.instance.SetInfoIcon(string.Empty, false, true);
        yield return Yielders.EndOfFrame;

        OnScreenManager.instance.SetInfoIconSmall(string.Empty, string.Empty, true, 0, string.Empty, true);
        yield return Yielders.EndOfFrame;
        OnScreenManager.instance.SetInfoIconSmall(string.Empty, string.Empty, false, 0, string.Empty, true);

        fill.fillAmount = 0.9f;
        yield return Yielders.EndOfFrame;

        StartCoroutine(LoadOnCameraCanvas());
    }

    private IEnumerator LoadOnCameraCanvas()
    {
        Debug.Log("Start Loading Camera Canvas");
        text.text = "CALLING THE CAMERA MAN";
        yield return Yielders.EndOfFrame;
        fill.fillAmount = 0.85f;

        yield return Yielders.EndOfFrame;

        // Waits until the reward pool's per-frame prefab creation has finished before it hides the
        // on-camera canvas.
        yield return StartCoroutine(OnCameraManager.instance.cameraCanvas.rewardPool.CreatePrefabsPerFrame());
        yield return Yielders.EndOfFrame;

        OnCameraManager.instance.ShowOnCameraCanvas(false);

        fill.fillAmount = 0.75f;

        StartCoroutine(InitializePoolMaster());
    }

    private IEnumerator InitializePoolMaster()
    {
        text.text = "HIRING ZOMBIES";
        MultiPoolManager mpm = MultiPoolManager.instance;

        yield return Yielders.EndOfFrame;
        fill.fillAmount = 0.7f;

        // Passes the status text and fill image on to pool initialization, which must finish
        // before the scene switch.
        yield return StartCoroutine(mpm.ManualInitializePools(text, fill));
        TransitionManager.instance.SceneSwitch("MainMenu");

        yield return Yielders.Get(0.25f);

        //Done with Loader instance
        gameObject.SetActive(false);
        hasLoaded = true;
    }
}
