/*
 * Billboard health bar: while active it turns to face the main camera each frame, and ChangeValue
 * scales its first child along x, e.g. 0.5 for half width.
 */
using UnityEngine;

public class HpBar : MonoBehaviour
{
    public bool isActive = false;
    private float autoHideDuration = 3f;

    private Transform cTransform;
    private Transform target;

    void OnEnable() { Init(); }

    void Init()
    {
        cTransform = transform.GetChild(0);
        target = Camera.main.transform;
    }

    void Update()
    {
        if (isActive)
        {
            transform.rotation = Quaternion.LookRotation(-target.forward, target.up);
        }
    }

    public void Reset()
    {
        cTransform.localPosition = Vector3.zero;
        cTransform.localScale = Vector3.one;
    }

    public void ChangeValue(float value)
    {
        // Calls made before Init has run on enable are ignored.
        if (cTransform != null)
        {
            Vector3 scale = new Vector3(value, 1f, 1f);
            cTransform.localScale = scale;
            isActive = true;
        }
    }
}
