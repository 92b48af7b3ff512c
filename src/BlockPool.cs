/*
 * Singleton pool of CityBlock units built on AbstractPool. The first enabled pool becomes the
 * shared instance, and units are handed out already active.
 */
using UnityEngine;

public class BlockPool : AbstractPool<CityBlock> {

	public static bool hasInstance=false;
	public static BlockPool instance = null;

	protected override void OnEnabled(){

		// Later pools still run their own base setup, but they only mirror the first pool's
		// initialized flag into hasInstance.
		if (!BlockPool.hasInstance) {
			BlockPool.instance = this;
			BlockPool.hasInstance = true;
			base.OnEnabled();
			hasInstance = base.initialized;
		}
		else{
			hasInstance = BlockPool.instance.initialized;
			base.OnEnabled();
		}
	}

	public override CityBlock GetUnit(){
		CityBlock block = base.GetRandomUnit (false);
		block.gameObject.SetActive (true);
		return block;
	}

    public void SetPriority(CityBlock block, int priority)
    {
        // Only the first pooled list is searched, matching by game object hash. The first match is
        // updated, and a block that is not found changes nothing.
        for (int i = 0; i < pooledObjects[0].Count; i++)
        {
            if(pooledObjects[0][i].gameObject.GetHashCode() == block.gameObject.GetHashCode())
            {
                pooledObjects[0][i].priority = priority;
                return;
            }
        }
    }
}
