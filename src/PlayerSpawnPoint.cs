/*
 * Spawning stays on only while a layer-16 collider is within 3 units, and each physics step
 * re-forces this.
 */
using UnityEngine;

public class PlayerSpawnPoint : SpawnPoint 
{
	int roadLayerMask = (1 << 16);
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (Physics.CheckSphere(transform.position, 3, roadLayerMask))
        {
            ToggleSpawning(true,true);
            return;
        }
         ToggleSpawning(false,true);
    }

}
