/*
 * Keeps one shared static BulletPool; the first pool enabled claims instance.
 */
using UnityEngine;

/// <summary>
/// Pool of bullets with one shared static instance.
/// </summary>
public class BulletPool : AbstractPool<Transform>
{
    public static bool hasInstance = false;
    public static BulletPool instance = null;

    protected override void OnEnabled()
    {
        if (!hasInstance)
        {
            instance = this;
            hasInstance = true;
            base.OnEnabled();
            // hasInstance then mirrors the base's initialized flag, so an uninitialized pool lets
            // a later enable claim instance again.
            hasInstance = initialized;
        }
        else
        {
            hasInstance = initialized;
            base.OnEnabled();
        }
    }
}
