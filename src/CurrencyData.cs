/// <summary>
/// Holds coin and diamond balances as plain integer fields.
/// </summary>
public class CurrencyData
{
    public int Coins { get { return coins; } set { coins = value; } }
    public int Diamonds { get { return diamonds; } set { diamonds = value; } }

    int coins;
    int diamonds;
}
