using UnityEngine;

/// <summary>
/// Camera shake for explosions; the shake turns the camera only while rotation is enabled.
/// </summary>
public class CameraEffects : MonoBehaviour
{
    private static CameraEffects _instance = null;

    public static CameraEffects GetInstance
    {
        get { return _instance; }
    }

    // Used when a shake is asked for with a zero amount.
    [SerializeField]
    private Vector3 shakeAmount = new Vector3(2f, 2f, 0f);

    private bool canRotate;

    private void Awake()
    {
        _instance = this;
    }

    public void EnableRotation(bool value)
    {
        canRotate = value;
    }

    public void ShakeCamera(float time, Vector3 amount)
    {
        if (!canRotate)
            return;

        iTween.ShakeRotation(gameObject, iTween.Hash("amount", amount.sqrMagnitude > 0f ? amount : shakeAmount, "time", time));
    }
}
