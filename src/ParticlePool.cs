using S3_Particles;
using UnityEngine;

public class ParticlePool : AbstractPool<ParticleSystem>
{

    /// <summary>
    /// Use this to ensure that only ONE simple particle manager exists in the scene
    /// </summary>
    public static bool hasInstance = false;

    /// <summary>
    /// The first pool to enable creates the manager with itself. After that, hasInstance follows
    /// the base class's initialized flag.
    /// </summary>
    protected override void OnEnabled()
    { 

        if (!hasInstance)
        {
            new ParticleManager(this);
            hasInstance = true;
            base.OnEnabled();
            hasInstance = this.initialized;
        }
        else
        {
            hasInstance = this.initialized;
            base.OnEnabled();
        }
    }
    public override void PoolObject(GameObject g)
    {
        // Pooled objects are kept active after the base pooling runs.
        base.PoolObject(g);
        g.SetActive(true);
    }

}
