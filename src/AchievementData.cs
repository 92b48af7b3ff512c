/*
 * Tracks a counted achievement split into progress tiers and pays tier rewards into the player's
 * currency. IncrementCount raises CurrentCount and marks each unachieved tier whose RequiredCount
 * has been reached, crediting its Reward through AddReward in the achievement's currency type.
 * IsCompleted is true once every tier is achieved, including when Progress is empty.
 */
using System;
using System.Collections.Generic;

public class AchievementData
{
    public AchievementData() { }

    public string AchievementTitle { get; set; }
    public string AchievementDescription { get; set; }
    public List<AchievementProgress> Progress { get; set; }
    public CurrencyType AchievementCurrencyType { get; set; }
    public int CurrentCount { get; set; }

    public bool IsCompleted()
    {
        foreach (var data in Progress)
        {
            if (!data.IsAchieved)
            {
                return false;
            }
        }

        return true;
    }

    public void IncrementCount()
    {
        CurrentCount++;

        foreach (var data in Progress)
        {
            // IsAchieved guards each tier so its reward is paid once; all tiers already reached
            // pay on the same call.
            if (!data.IsAchieved && 
                CurrentCount >= data.RequiredCount)
            {
                data.IsAchieved = true;
                AddReward(data.Reward);
            }
        }
    }

    void AddReward(int amount)
    {
        // Currency types other than Coins and Diamonds credit nothing.
        switch (AchievementCurrencyType)
        {
            case CurrencyType.Coins:
                PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins += amount;
                break;
            case CurrencyType.Diamonds:
                PlayerPrefsManager.Instance.PlayerData.CurrencyData.Diamonds += amount;
                break;
        }
    }
}

public class AchievementProgress
{
    public AchievementProgress() { }
    public bool IsAchieved { get; set; }
    public int RequiredCount { get; set; }
    public int Reward { get; set; }
}

public class Achievements
{
    public Achievements() { }
	
	public Dictionary<string, AchievementData> AchievementsDictionary { get; set; }
}
