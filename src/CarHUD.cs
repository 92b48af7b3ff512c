/*
 * Fades the car's HUD canvas group in when GameEventManager raises OnCarStart and out on OnCarEnd,
 * copying half the HUD alpha onto the minimap and blip materials. It also plays a red blood
 * overlay that fades out over a given time, and passes boss health and airstrike timer calls on to
 * a bar image and an AirstrikeDisplay. Awake subscribes to the events, so
 * GameEventManager.Instance must exist by then, and Start hides the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI visuals of the car
/// </summary>
public class CarHUD : MonoBehaviour
{
    #region ATTRIBUTES

    [SerializeField]
    private Material minimapMat;
    [SerializeField]
    private Material blipMat;

    private CanvasGroup group;
    [SerializeField]
    private CanvasGroup bloodGroup;

    [SerializeField]
    private float bloodStrength = 0.75f;

    [SerializeField]
    private Image _bossHP;

    [SerializeField]
    public AirstrikeDisplay _airstrikePanel;

    /// <summary>
    /// Number of blood coroutines currently counted as running; the overlay alpha is scaled by it.
    /// </summary>
    private int vigRedInstances;
    /// <summary>
    /// Serial number of the latest blood run; an older run that sees a larger value stops.
    /// </summary>
    private int bloodRuns;
    #endregion

    #region INIT
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        GameEventManager.Instance.OnCarStart += ShowCarUI;
        GameEventManager.Instance.OnCarEnd += HideCarUI;
    }

    private void Start()
    {
        HideCarUI();
    }

    #endregion

    #region SHOW/HIDE
    /// <summary>
    /// Show car ui
    /// </summary>
    public void ShowCarUI()
    {
        StartCoroutine(SetActiveIEnum(true, 2f));
    }

    /// <summary>
    /// Hide car ui
    /// </summary>
    public void HideCarUI()
    {
        StartCoroutine(SetActiveIEnum(false, 1f));
        bloodGroup.alpha = 0f;
    }

    /// <summary>
    /// Animator for showing and hiding the car ui
    /// </summary>
    /// <param name="value"></param>
    /// <param name="dur"></param>
    /// <returns></returns>
    private IEnumerator SetActiveIEnum(bool value, float dur)
    {
        float t = 0f;

        float from = value ? 0 : 1;
        float to = value ? 1 : 0;

        while (t < dur)
        {
            t += Time.deltaTime;

            yield return null;

            // Alpha is set after the yield, so the first change shows a frame later; e.g. fading
            // in with dur 2 at t = 1 gives alpha 0.5 and 0.25 on both materials.
            group.alpha = Mathf.Lerp(from, to, Mathf.Clamp01(t / dur));

            minimapMat.SetFloat("_Alpha",group.alpha/2f);
            blipMat.SetFloat("_Alpha", group.alpha / 2f);
        }

    }

    #endregion

    #region BLOOD
    public void ShowBlood(float dur)
    {
        StartCoroutine(BloodShowIEnum(dur));
    }

    /// <summary>
    /// Bloodscreen animator
    /// </summary>
    /// <param name="dur"></param>
    /// <returns></returns>
    private IEnumerator BloodShowIEnum(float dur)
    {
        float t = 0f;

        vigRedInstances++;
        // A newer ShowBlood call raises bloodRuns, so this run ends at its next check and gives
        // back its count, leaving the newest run to drive the overlay.
        int instanceCache = ++bloodRuns;

        while (t < dur)
        {
            t += Time.deltaTime;

            if(instanceCache < bloodRuns)
            {
                vigRedInstances -= 1;
                yield break;

            }
            yield return Yielders.EndOfFrame;

            // For one run with dur 1 at t = 0.5 this gives 1 × 0.5 / 2 = 0.25.
            bloodGroup.alpha = vigRedInstances * (1f-(t/dur)) / 2f;
        }

        vigRedInstances -= 1;

        yield break;

    }

    #endregion

    /// <summary>
    /// Boss HP
    /// </summary>
    /// <param name="show"></param>
    /// <param name="t"></param>
    public void UpdateBossHP(bool show,float t)
    {
        Debug.Log("updating boss hp");
        _bossHP.transform.parent.gameObject.SetActive(show);  
        _bossHP.fillAmount = t;
    }

    /// <summary>
    /// Timer displayer for airstrike
    /// </summary>
    public void ShowTimer()
    {
        _airstrikePanel.Show("01:00",0.3f,1f, 4.5f, 0f);
    }

    /// <summary>
    /// Timer updator
    /// </summary>
    /// <param name="secs"></param>
    public void UpdateTimer(float secs)
    {
        _airstrikePanel.TimeToString(secs);
    }

    public void ShowTimeWarning(float time)
    {
        _airstrikePanel.ShowWarning(time);
    }
}
