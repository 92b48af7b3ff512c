using UnityEngine;
using System.Collections;

/// <summary>
/// One coil of the tesla weapon: a bolt at the target that hits it ('OnTeslaHit') when it ends,
/// after which the coil is free again ('OnTeslaAvailable').
/// </summary>
public class TeslaCoil : MonoBehaviour
{
    [SerializeField] private GameObject lightning;
    [SerializeField] private float lightningDuration = 0.2f;

    public IEnumerator ActivateLightning(Transform target)
    {
        lightning.SetActive(true);
        yield return Yielders.Get(lightningDuration);

        ResetLightning();
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTeslaHit", target.gameObject);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTeslaAvailable");
    }

    public void ResetLightning()
    {
        lightning.SetActive(false);
    }
}
