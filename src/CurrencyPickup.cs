/*
 * A pickup zone that, once its countdown succeeds, raises a bonus currency event for rewardAmount
 * of currencyType and then hides itself.
 */
using UnityEngine;

public class CurrencyPickup : BasePickup {

    public int rewardAmount;
    public CurrencyType currencyType;

    void Awake()
    {
        missionTitle = "Acquiring " + currencyType.ToString();
    }

	void OnEnable () {
        base.OnEnable();
	}
	
    void Start()
    {
        // The handler is added in Start and removed in OnDestroy, so each object subscribes once.
        OnEnd += AddCurrency;
    }

    void OnDestroy()
    {
        OnEnd -= AddCurrency;
    }

    void AddCurrency()
    {
        Events.Instance.Execute(new BonusCurrencyEvent(rewardAmount, currencyType));
        gameObject.SetActive(false);
    }

}
