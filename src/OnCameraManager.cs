using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Camera-space canvas kept across scenes; it holds the reward panel and its item pool.
/// </summary>
public class OnCameraManager : MonoBehaviour
{
    public static OnCameraManager instance = null;

    public CameraCanvas cameraCanvas;

    // Told whenever the canvas is shown or hidden; a scene's camera holder assigns it.
    public Action<bool> OnShowCanvas;

    [SerializeField]
    private Button[] buttons;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowOnCameraCanvas(bool value)
    {
        cameraCanvas.gameObject.SetActive(value);
        if (OnShowCanvas != null) OnShowCanvas(value);
    }

    public void ShowRewards(bool value)
    {
        cameraCanvas.rewardPanel.gameObject.SetActive(value);
    }

    public void DisableButtons()
    {
        foreach (Button button in buttons)
        {
            button.interactable = false;
        }
    }

    /// <summary>
    /// The free gift is one reward to open.
    /// </summary>
    public void OpenFreeGift()
    {
        cameraCanvas.rewardPanel._rewardManager.RewardCount = 1;
    }
}
