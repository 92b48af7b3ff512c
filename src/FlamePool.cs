using UnityEngine;

/// <summary>
/// Pool of flame objects, filled by MultiPoolManager at loading.
/// </summary>
public class FlamePool : AbstractPool<Transform>
{

}
