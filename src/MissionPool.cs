/*
 * Pools BaseMission objects. The first copy to be enabled becomes the shared static instance, and
 * a returned mission has its state reset after the base pool takes it.
 */
using UnityEngine;

public class MissionPool : AbstractPool<BaseMission>
{
    public static MissionPool instance = null;

    public static bool hasInstance;

    protected override void OnEnabled()
    {
        if(!hasInstance)
        {
            instance = this;
            hasInstance = true;
            base.OnEnabled();
            hasInstance = initialized;
        }
		else
		{
            // Later enables report the first instance's initialized state.
            hasInstance = instance.initialized;
            base.OnEnabled();
        }

    }

    public override void PoolObject(GameObject g)
    {
        base.PoolObject(g);

        g.GetComponent<BaseMission>().ResetMissionState();
    }
    
}
