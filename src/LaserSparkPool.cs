using UnityEngine;

/// <summary>
/// Pool of laser spark objects, filled by MultiPoolManager at loading.
/// </summary>
public class LaserSparkPool : AbstractPool<Transform>
{

}
