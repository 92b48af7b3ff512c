using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Airstrike countdown panel on the car HUD: fades in with its label, holds, then fades out.
/// </summary>
public class AirstrikeDisplay : MonoBehaviour
{
    [SerializeField]
    private Text timerText;

    private CanvasGroup group;
    private int showInstances;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Fades to shownAlpha over fade, holds for hold seconds, then fades to hiddenAlpha. A newer
    /// call takes over from an older one.
    /// </summary>
    public void Show(string text, float fade, float shownAlpha, float hold, float hiddenAlpha)
    {
        timerText.text = text;
        showInstances++;
        StartCoroutine(ShowIenum(showInstances, fade, shownAlpha, hold, hiddenAlpha));
    }

    /// <summary>
    /// Shows the panel with its current label for the given seconds.
    /// </summary>
    public void ShowWarning(float time)
    {
        Show(timerText.text, 0.3f, 1f, time, 0f);
    }

    public void TimeToString(float secs)
    {
        timerText.text = GameManager.Instance.TimeToString(secs);
    }

    private IEnumerator ShowIenum(int instance, float fade, float shownAlpha, float hold, float hiddenAlpha)
    {
        float t = 0f;
        float from = group.alpha;
        while (t < fade + hold + fade && instance == showInstances)
        {
            t += Time.deltaTime;
            yield return null;
            group.alpha = t < fade + hold ? Mathf.Lerp(from, shownAlpha, t / fade) : Mathf.Lerp(shownAlpha, hiddenAlpha, (t - fade - hold) / fade);
        }
    }
}
