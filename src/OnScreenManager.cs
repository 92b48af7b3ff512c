using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen-space canvas kept across scenes: info box and icons, coin, title and level labels,
/// navigation bars, shade, middle text and a button blocker.
/// </summary>
public class OnScreenManager : MonoBehaviour
{
    public static OnScreenManager instance = null;

    // Called when the info box is clicked.
    public Action OnInfoBoxClick;

    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private InfoBox infoBox;
    [SerializeField]
    private InfoBox infoIcon;
    [SerializeField]
    private ImageDictionary infoIconImages;
    [SerializeField]
    private InfoBox infoIconSmall;
    [SerializeField]
    private ImageDictionary infoIconSmallImages;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private GameObject navigationBar;
    [SerializeField]
    private GameObject navigationBarBack;
    [SerializeField]
    private CanvasGroup shade;
    [SerializeField]
    private CanvasGroup middleText;
    [SerializeField]
    private GameObject buttonBlocker;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void InitializeCanvas()
    {
        canvas.enabled = true;
        ShowSavedProgress();
    }

    // The saved wallet, and the rank and level of the saved score (GetPlayerRank sets both labels).
    private void ShowSavedProgress()
    {
        SetCoin(CurrencyManager.GetPlayerCurrencyAmount(CurrencyType.Coins));
        PlayerPrefsManager.Instance.Rankings.GetPlayerRank(PlayerPrefsManager.Instance.PlayerData.PlayerInfo.Score);
    }

    public void SetInfoBox(string title, string description, string pages, bool show, float duration)
    {
        ShowBox(infoBox, show, duration);
        infoBox.SetTitle(title);
        infoBox.SetDescription(description);
        infoBox.SetPages(pages);
    }

    /// <summary>
    /// Shows the big icon picked by name; instant skips the half-second fade.
    /// </summary>
    public void SetInfoIcon(string icon, bool show, bool instant)
    {
        ShowBox(infoIcon, show, instant ? 0f : 0.5f);
        infoIconImages.PickImage(icon);
    }

    public void SetInfoIconSmall(string title, string icon, bool show, float duration, string description, bool instant = false)
    {
        ShowBox(infoIconSmall, show, instant ? 0f : duration);
        infoIconSmall.SetTitle(title);
        infoIconSmall.SetDescription(description);
        infoIconSmallImages.PickImage(icon);
    }

    // A hidden box deactivates itself after its fade, so it is activated before showing.
    private void ShowBox(InfoBox box, bool show, float duration)
    {
        if (show) box.gameObject.SetActive(true);
        // A box already hidden stays hidden; its fade could not start on an inactive object.
        if (show || box.gameObject.activeInHierarchy) box.IsShown(show, duration);
    }

    public void SetCoin(int coins)
    {
        coinText.text = coins.ToString();
    }

    public void SetTitle(string title)
    {
        titleText.text = title;
    }

    public void SetLevel(string level)
    {
        levelText.text = level;
    }

    public void ShowNavigationBar(bool value)
    {
        navigationBar.SetActive(value);
        if (value) ShowSavedProgress();
    }

    public void ShowNavigationBarBack(bool value)
    {
        navigationBarBack.SetActive(value);
    }

    public void BlockButtons(bool value)
    {
        buttonBlocker.SetActive(value);
    }

    public void ShowShade(bool value, float duration)
    {
        StartCoroutine(Fade(shade, value ? 1f : 0f, duration));
    }

    /// <summary>
    /// Fades the middle text in over duration, holds it for a second, then fades it out.
    /// </summary>
    public void ShowMiddleText(float duration)
    {
        StartCoroutine(MiddleTextIenum(duration));
    }

    private IEnumerator MiddleTextIenum(float duration)
    {
        yield return StartCoroutine(Fade(middleText, 1f, duration));
        yield return Yielders.Get(1f);
        yield return StartCoroutine(Fade(middleText, 0f, duration));
    }

    private IEnumerator Fade(CanvasGroup group, float to, float duration)
    {
        float from = group.alpha;
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            yield return null;
            group.alpha = Mathf.Lerp(from, to, t / duration);
        }
        group.alpha = to;
    }
}
