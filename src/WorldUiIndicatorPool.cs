/*
 * Pool of WorldUIIndicator units. The first pool to run OnEnabled is published as the static
 * instance; later pools just run the base logic.
 */
using UnityEngine;

public class WorldUiIndicatorPool : AbstractPool<WorldUIIndicator> {
    public static bool hasInstance = false;

    public static WorldUiIndicatorPool instance = null;

    protected override void OnEnabled()
    {
        if (!hasInstance)
        {
            instance = this;
            base.OnEnabled();
            hasInstance = true;
        }
        else
        {
            base.OnEnabled();
        }
    }
}
