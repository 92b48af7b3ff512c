using UnityEngine;

/// <summary>
/// Pool of missile objects, filled by MultiPoolManager at loading.
/// </summary>
public class MissilePool : AbstractPool<Transform>
{

}
