using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the CanvasGroup on this GameObject. It is cached in Awake, so the component must be
/// present.
/// </summary>
public class GUIFadeScript : MonoBehaviour
{
    private CanvasGroup fadeCanvasGroup;


    void Awake()
    {
        fadeCanvasGroup = GetComponent<CanvasGroup>();
    }


    /// <summary>
    /// Speed is alpha per second: 2 takes an alpha of 0 to 1 in about 0.5 s. Speed must be positive
    /// or the loop never ends. A new fade stops the one still running.
    /// </summary>
    public void FadeIn(float speed)
    {
        StopAllCoroutines();
        StartCoroutine(FadeToBlack(speed));
    }

    public void FadeOut(float speed)
    {
        if (this.gameObject == null || !this.gameObject.activeSelf) return;
        StopAllCoroutines();
        StartCoroutine(FadeOutIEnumerator(speed));
    }

    public void SetAlpha(float alpha)
    {
        fadeCanvasGroup.alpha = alpha;
    }


    IEnumerator FadeOutIEnumerator(float speed)
    {
        while (fadeCanvasGroup.alpha > 0f)
        {
            fadeCanvasGroup.alpha -= speed * Time.deltaTime;

            yield return null;
        }
    }

    IEnumerator FadeToBlack(float speed)
    {
        while (fadeCanvasGroup.alpha < 1f)
        {
            fadeCanvasGroup.alpha += speed * Time.deltaTime;

            yield return null;
        }

    }
}
