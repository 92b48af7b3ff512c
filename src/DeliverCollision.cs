/*
 * A delivery target that invokes OnPlayerCollided with its own transform on the first touch by a
 * live player after each enable.
 */
using UnityEngine;
using System;

public class DeliverCollision : MonoBehaviour
{

    public Action<Transform> OnPlayerCollided;

    bool hasItem = true;

    private void OnEnable()
    {
        hasItem = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && VehicleHealth.Instance.isAlive && hasItem)
        {
            // The flag is cleared before the callback, so later contacts are ignored until the
            // next enable.
            hasItem = false;
            if (OnPlayerCollided != null)
                OnPlayerCollided(transform);
        }
            
    }
}
