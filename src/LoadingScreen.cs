using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overlay shown while a scene readies its items; it fills one step per frame and reports when
/// all are done.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance = null;

    public event Action OnDoneLoading;

    [SerializeField]
    private Image fill;

    private CanvasGroup group;

    private void Awake()
    {
        Instance = this;
        group = GetComponent<CanvasGroup>();
    }

    public void SetLoadingItems(int count)
    {
        group.alpha = 1f;
        StartCoroutine(LoadIenum(count));
    }

    private IEnumerator LoadIenum(int count)
    {
        for (int i = 1; i <= count; i++)
        {
            yield return null;
            fill.fillAmount = (float)i / count;
        }

        group.alpha = 0f;
        if (OnDoneLoading != null) OnDoneLoading();
    }
}
