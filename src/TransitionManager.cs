using System.Collections;
using UnityEngine;

/// <summary>
/// Switches scenes behind the shade and reports each step by scene name. Kept across scene loads.
/// </summary>
public class TransitionManager : MonoBehaviour
{
    private static TransitionManager _instance = null;

    public static TransitionManager instance
    {
        get
        {
            // Found in the scene when asked for before its own Awake, e.g. by MultiPoolManager.Awake.
            if (_instance == null)
            {
                _instance = FindObjectOfType<TransitionManager>();
            }
            return _instance;
        }
    }

    public event OnSceneLoad onSceneStartLoad;
    public event OnSceneLoad onSceneFinishLoad;
    public event OnSceneLoad onNewSceneShow;

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Fades the shade in over fadeTime, loads the scene, waits showDelay, then fades it out. With
    /// showInfo the info box holds title, description and pages until the new scene shows.
    /// </summary>
    public void SceneSwitch(string sceneName, float fadeTime = 0.25f, float showDelay = 0f, bool showInfo = false,
                            string title = "", string description = "", string pages = "")
    {
        StartCoroutine(SwitchIenum(sceneName, fadeTime, showDelay, showInfo, title, description, pages));
    }

    private IEnumerator SwitchIenum(string sceneName, float fadeTime, float showDelay, bool showInfo,
                                    string title, string description, string pages)
    {
        OnScreenManager.instance.ShowShade(true, fadeTime);
        if (showInfo)
        {
            OnScreenManager.instance.SetInfoBox(title, description, pages, true, fadeTime);
        }
        yield return Yielders.Get(fadeTime);

        if (onSceneStartLoad != null) onSceneStartLoad(sceneName);
        Application.LoadLevel(sceneName);

        // The load happens at the end of this frame; one frame later the new scene has run Awake
        // and Start.
        yield return null;
        if (onSceneFinishLoad != null) onSceneFinishLoad(sceneName);

        yield return Yielders.Get(showDelay);
        if (showInfo)
        {
            OnScreenManager.instance.SetInfoBox(title, description, pages, false, fadeTime);
        }
        OnScreenManager.instance.ShowShade(false, fadeTime);
        if (onNewSceneShow != null) onNewSceneShow(sceneName);
    }
}
