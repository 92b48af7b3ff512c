using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rank data individual data instance for a rank item e.g Novice Bird
/// </summary>
public class RankData  {


	/// <summary>
	/// Gets or sets the name of the rank.
	/// </summary>
	/// <value>The name of the rank.</value>
	public string RankName{get;set;}

	/// <summary>
	/// Gets or sets the score required to reach rank.
	/// </summary>
	/// <value>The score required.</value>
	public int PointsRequired{get;set;}
}


/// <summary>
/// Rankings class.
/// </summary>
public class Rankings {


	public Rankings ()
	{
		
	}
	public List<RankData> Ranks{get;set;}

	/// <summary>
	/// Gets the player rank.
	/// </summary>
	/// <returns>The player rank.</returns>
	/// <param name="score">Score.</param>
	public string GetPlayerRank(int score, bool withLevel = false)
	{
		string rankName = string.Empty;
		int index = 0;
		foreach (RankData rank in Ranks)
		{
			if (score >= rank.PointsRequired)
			{
				++index;
				rankName = rank.RankName;
			}
		}
		// Also updates the on-screen title and level.
		OnScreenManager.instance.SetTitle(rankName.ToUpper());
		OnScreenManager.instance.SetLevel("Lvl:" + index.ToString());
		return "Lvl. "+ index + " " + rankName.ToUpper();
	}

	/// <summary>
	/// Returns the first threshold above score, or 0 once the last is reached.
	/// </summary>
	public int GetTargetPoint(int score)
	{
		int targetPoint = 0;
		foreach (RankData rank in Ranks)
		{
			if (score < rank.PointsRequired)
			{
				targetPoint = rank.PointsRequired;
				break;
			}
		}
		return targetPoint;
	}

	public int GetPreviousTargetPoint(int score)
	{
		int targetPoint = 0;
		foreach (RankData rank in Ranks)
		{
			// Strictly greater, so a score exactly on 100 returns the threshold before it.
			if (score > rank.PointsRequired )
			{
				targetPoint = rank.PointsRequired;

			}
		}
		return targetPoint;
	}

	public string GetNextRank(int score)
	{
		string rank = string.Empty;
		foreach (RankData rankData in Ranks)
		{
			if (score < rankData.PointsRequired)
			{
				rank = rankData.RankName;
				break;
			}
		}
		// Empty once every rank is reached.
		return rank.ToUpper();
	}

	public int GetMaxScore()
	{
		// Takes the last entry as the highest; throws on an empty list.
		return  Ranks[Ranks.Count - 1].PointsRequired;
	}
}
