using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD front: score, stage timer, blood, reward buttons and the results panel with the
/// game-over screen at game over.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance = null;

    [SerializeField]
    private CarHUD carHUD;
    [SerializeField]
    private ScoreAnimator scoreAnimator;
    [SerializeField]
    private GameOverPanel gameOverPanel;
    [SerializeField]
    private GameOverScreen gameOverScreen;
    [SerializeField]
    private Button openButton;
    [SerializeField]
    private Button offerButton;

    public bool GameOver;
    public int scoreMultiplier = 1;
    // Texts of the missions finished this stage, as the results panel lists them.
    public List<string> FinishedMissions = new List<string>();

    private int score;

    private void Awake()
    {
        Instance = this;
    }

    public void UpdateScore(int value)
    {
        score += value;
        scoreAnimator.SetScore(value);
    }

    public void ShowTimer()
    {
        carHUD.ShowTimer();
    }

    public void ShowTimeWarning(float time)
    {
        carHUD.ShowTimeWarning(time);
    }

    public void SetTimerLabel(float time)
    {
        carHUD.UpdateTimer(time);
    }

    public void HideCarHUD()
    {
        carHUD.HideCarUI();
    }

    public void ShowBlood(float duration)
    {
        carHUD.ShowBlood(duration);
    }

    /// <summary>
    /// Runs once per stage: lists the stage's missions, adds the stage score to the player's
    /// experience and shows the results with one star per finished mission on success, and the
    /// game-over screen.
    /// </summary>
    public void ShowGameOver(bool success)
    {
        if (GameOver) return;
        GameOver = true;

        List<string> missions = new List<string>();
        foreach (MissionsData mission in GameManager.Instance.missionList)
        {
            missions.Add(mission.Description[0]);
        }

        PlayerInfo info = PlayerPrefsManager.Instance.PlayerData.PlayerInfo;
        gameOverPanel.gameObject.SetActive(true);
        gameOverPanel.SetMissions(missions);
        gameOverPanel.SetStats(score, info.Score, PlayerPrefsManager.Instance.Rankings.GetTargetPoint(info.Score));
        info.Score += score;
        gameOverPanel.starCount = success ? FinishedMissions.Count : 0;
        gameOverPanel.Show(success);
        gameOverScreen.gameObject.SetActive(true);
    }

    /// <summary>
    /// One reward costs 100 coins and eleven cost 1000.
    /// </summary>
    public void UpdateRewardButtons()
    {
        int coins = PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins;
        openButton.interactable = coins >= 100;
        offerButton.interactable = coins >= 1000;
    }
}
