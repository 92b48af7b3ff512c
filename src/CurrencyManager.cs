/*
 * Reads and adds to the player's coin and diamond balances in PlayerPrefsManager's player data,
 * choosing the field by currency type.
 */
using UnityEngine;

public class CurrencyManager  {

	/// <summary>
	/// A negative amount lowers the balance, and any other currency type changes nothing.
	/// </summary>
	public static void RewardPlayer(int amount, CurrencyType currencyType)
	{
		switch(currencyType)
		{
		case CurrencyType.Coins:
			PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins+= amount;
			break;
		case CurrencyType.Diamonds:
			PlayerPrefsManager.Instance.PlayerData.CurrencyData.Diamonds += amount;
			break;
		}
	}

	public static int GetPlayerCurrencyAmount(CurrencyType currencyType)
	{
		// Any currency type not matched below returns 0.
		int amount = 0;
		switch(currencyType)
		{
		case CurrencyType.Coins:
			amount = PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins;
			break;
		case CurrencyType.Diamonds:
			amount = PlayerPrefsManager.Instance.PlayerData.CurrencyData.Diamonds;
			break;
		}
		return amount;
	}
}
