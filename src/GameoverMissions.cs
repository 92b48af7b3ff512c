/*
 * One mission line on the results panel: SetText labels and hides it, then ShowIenum fades it in
 * and CrossOutIenum fills its strike, each over a quarter second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission line on the results panel: it fades in, and a finished mission gets struck out.
/// </summary>
public class GameoverMissions : MonoBehaviour
{
    [SerializeField]
    private Text label;
    [SerializeField]
    private Image strike;

    private CanvasGroup group;

    public string MissionText { get; private set; }

    /// <summary>
    /// Must run before either coroutine, because it caches the CanvasGroup they fade.
    /// </summary>
    public void SetText(string text)
    {
        group = GetComponent<CanvasGroup>();
        MissionText = text;
        label.text = text;
        group.alpha = 0f;
        strike.fillAmount = 0f;
    }

    public IEnumerator ShowIenum()
    {
        float t = 0f;
        while (t < 0.25f)
        {
            t += Time.deltaTime;
            yield return null;
            // This is set after the yield, so the last pass clamps to full; for example, t of 0.26
            // gives alpha 1.
            group.alpha = Mathf.Clamp01(t / 0.25f);
        }
    }

    public IEnumerator CrossOutIenum()
    {
        float t = 0f;
        while (t < 0.25f)
        {
            t += Time.deltaTime;
            yield return null;
            strike.fillAmount = Mathf.Clamp01(t / 0.25f);
        }
    }
}
