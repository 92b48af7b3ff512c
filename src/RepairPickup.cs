/*
 * A pickup zone that, once its countdown succeeds, restores the vehicle's health and destroys
 * itself.
 */
using UnityEngine;

public class RepairPickup : BasePickup
{

    void Awake()
    {
        missionTitle = "Repairing Vehicle....";
    }

    void OnEnable()
    {
        base.OnEnable();
    }

    void Start()
    {
        // Added in Start and removed in OnDestroy, so the handler is attached once per object.
        OnEnd += Repair;
    }

    void OnDestroy()
    {
        OnEnd -= Repair;
    }

    void Repair()
    {
        VehicleHealth.Instance.ResetHealth();
        Destroy(gameObject);
    }

}
