using UnityEngine;

/// <summary>
/// HUD arrow that shows while the target is off screen, turned from the screen centre toward it.
/// </summary>
public class OffScreenIndicator : MonoBehaviour
{
    public Transform target;

    [SerializeField]
    private GameObject arrow;

    private void LateUpdate()
    {
        // No target until the stage's objectives are shown.
        if (target == null)
            return;

        // Viewport coordinates run from 0 to 1 across the screen; z is negative behind the camera.
        Vector3 p = Camera.main.WorldToViewportPoint(target.position);
        arrow.SetActive(p.z < 0 || p.x < 0 || p.x > 1 || p.y < 0 || p.y > 1);
        arrow.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(p.y - 0.5f, p.x - 0.5f) * Mathf.Rad2Deg);
    }
}
