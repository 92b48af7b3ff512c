/*
 * Lazily found or spawned world-space canvas that shows pooled floating texts, indicators and one
 * progress UI. The instance property finds an existing WorldUI or instantiates the holder prefab
 * from Resources. Each show call takes a unit from the matching pool, parents it under this canvas
 * and passes in the canvas camera's transform for orientation.
 */
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    private const string _PrefabPath = "WorldUIEffect/WorldUIHolder";

    private static WorldUI _instance = null;
    public static WorldUI instance
    {
        get
        {
            // The first read searches the scene and keeps any result, so later reads skip both the
            // search and the prefab spawn.
            _instance = _instance ?? FindObjectOfType(typeof(WorldUI)) as WorldUI;
            _instance = _instance ?? (Instantiate(Resources.Load(_PrefabPath)) as GameObject).GetComponent<WorldUI>();

            return _instance;
        }
    }

    [SerializeField]
    private GameObject progressUI_Prefab;
    private WorldProgressUI progressUI
    {
        get
        {
            // Uses the first child's WorldProgressUI; if that child has none, it spawns the prefab
            // under this transform.
            _progressUI = _progressUI ?? transform.GetChild(0).GetComponent<WorldProgressUI>();
            if (_progressUI == null)
            {
                GameObject o = Instantiate(progressUI_Prefab, transform.position, Quaternion.identity) as GameObject;
                o.transform.SetParent(transform);
                _progressUI = o.GetComponent<WorldProgressUI>();
            }

            return _progressUI;
        }
        set { _progressUI = value; }
    }

    private WorldTextPool _textPool;
    private WorldUiIndicatorPool _indicatorPool;
    private WorldProgressUI _progressUI;

    private Canvas _canvas;

    private void Start()
    {
        // This canvas survives scene loads, which can leave its camera unset, so each show method
        // falls back to Camera.main when the camera is null.
        DontDestroyOnLoad(this);

        _canvas = GetComponent<Canvas>();
        _canvas.worldCamera = Camera.main;
        _textPool = WorldTextPool.instance;
        _indicatorPool = WorldUiIndicatorPool.instance;

        SetProgress(0, transform);
    }

    public void ShowTextAt(int score, Vector3 worldPosition)
    {
        if (_canvas.worldCamera == null)
            _canvas.worldCamera = Camera.main;

        WorldText text = WorldTextPool.instance.GetUnit();
        text.transform.SetParent(transform);
        text.Show(score, worldPosition, _canvas.worldCamera.transform);
    }

    public void ShowTextString(string text, Vector3 worldPosition)
    {
        if (_canvas.worldCamera == null)
            _canvas.worldCamera = Camera.main;

        WorldText wText = WorldTextPool.instance.GetUnit();
        wText.transform.SetParent(transform);
        wText.ShowString(text, worldPosition, _canvas.worldCamera.transform);
    }

    public WorldUIIndicator SetIndicator(string text, Vector3 worldPosition)
    {
        if (_canvas.worldCamera == null)
            _canvas.worldCamera = Camera.main;

        WorldUIIndicator i = WorldUiIndicatorPool.instance.GetUnit();
        i.transform.SetParent(transform);
        i.Set(text, worldPosition, _canvas.worldCamera.transform);

        return i;
    }

    /// <summary>
    /// The transform parameter hides the component's own transform. A positive t moves the bar onto
    /// that target and updates it, while zero or a negative t returns the bar to this.transform.
    /// </summary>
    public void SetProgress(float t, Transform transform)
    {
        if (t > 0)
        {
            progressUI.SetParent(transform);
            progressUI.UpdateProgress(t);
        }
        else
        {
            progressUI.Reset(this.transform);
        }
    }

    public void SetProgressTitle(string title)
    {
    }

    public void OnComplete()
    {
        progressUI.OnComplete();
    }
}
