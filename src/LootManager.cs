using UnityEngine;

/// <summary>
/// The coins of the stage, picked up by the car or rewarded, paid on the results panel. Sits on the
/// player's car.
/// </summary>
public class LootManager : MonoBehaviour
{
    private static LootManager _instance;

    public static LootManager Instance
    {
        get { return _instance; }
    }

    public event onCoinPickup coinPickedUp;

    public int coinsObtained;
    // Chance in percent that a killed zombie drops loot.
    public float lootChance;

    private void Awake()
    {
        _instance = this;
    }

    public void AddCoins(int amount)
    {
        coinsObtained += amount;
    }

    /// <summary>
    /// On the player's car: each coin (tag "Coin") the car drives through is taken and counted.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Coin"))
        {
            col.gameObject.SetActive(false);
            AddCoins(1);
            static_audiomanager.getInstance.PlaySound("AudioSFX/pickup_coin", transform);

            if (coinPickedUp != null)
                coinPickedUp();
        }
    }
}
