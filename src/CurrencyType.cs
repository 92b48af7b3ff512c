/// <summary>
/// The two wallets of the player.
/// </summary>
public enum CurrencyType
{
    Coins,
    Diamonds
}
