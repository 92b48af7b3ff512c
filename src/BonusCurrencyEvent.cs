/// <summary>
/// A currency bonus to pay the player, handed to Events.Instance.Execute.
/// </summary>
public class BonusCurrencyEvent
{
    public int amount;
    public CurrencyType currencyType;

    public BonusCurrencyEvent(int amount, CurrencyType currencyType)
    {
        this.amount = amount;
        this.currencyType = currencyType;
    }
}
