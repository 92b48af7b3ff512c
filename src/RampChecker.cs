/*
 * A one-shot trigger that calls Crossed the first time a live player enters it after each enable.
 */
using UnityEngine;
using System;

public class RampChecker : MonoBehaviour {

    public bool hasCrossed;
    public Action Crossed;

	void OnEnable () {
        hasCrossed = false;
	}
	

    void OnTriggerEnter(Collider col)
    {
        if (!hasCrossed && VehicleHealth.Instance.isAlive && col.tag == "Player")
        {
            hasCrossed = true;
            Crossed();
        }
    }
}
