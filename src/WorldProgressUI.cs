/*
 * Drives a fill-bar progress indicator that follows a target transform. SetParent shows the bar
 * and starts following, UpdateProgress sets the fill, and Reset hides the bar, zeroes the fill and
 * puts it back under a default parent. CompleteAnim fades both images out over two seconds while
 * growing the parent image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WorldProgressUI : MonoBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Image _imageParent;

    private bool isActive;
    private Transform target;

    private Color _imCol;
    private Color _imParentCol;

    private void Awake()
    {
        _imCol = _image.color;
        _imParentCol = _imageParent.color;
    }
    private void Update()
    {
        if (isActive)
        {
            // The bar follows by copying the target's world position each frame, not by
            // reparenting.
            transform.position = target.position;
        }
    }

    public void Reset(Transform defaultParent)
    {
        _image.transform.parent.gameObject.SetActive(false);
        _image.fillAmount = 0f;
        transform.SetParent(defaultParent);
        transform.localScale = Vector3.one;
        target = null;
        // Clearing isActive together with target stops Update from following.
        isActive = false;
    }

    public void SetParent(Transform target)
    {
        if (!_image.transform.parent.gameObject.activeSelf)
        {
            _image.transform.parent.gameObject.SetActive(true);
        }
        this.target = target;
        isActive = true;
    }

    public void UpdateProgress(float t)
    {
        _image.fillAmount = t;
    }

    public void OnComplete()
    {
    }

    private IEnumerator CompleteAnim()
    {
        float t = 0f, duration = 2f;

        _image.color = _imCol;
        _imageParent.color = _imParentCol;

        while (t < duration)
        {
            t += Time.deltaTime;
            yield return Yielders.EndOfFrame;

            _image.color = Color.Lerp(_imCol, new Color(_imCol.r, _imCol.g, _imCol.b, 0f), t / duration);
            _imageParent.color = Color.Lerp(_imParentCol, new Color(_imParentCol.r, _imParentCol.g, _imParentCol.b, 0f), t / duration);
            // The parent's scale grows from 1 to 2 as t reaches the duration.
            _imageParent.transform.localScale = Vector3.one + Vector3.one * (t / duration);
        }
    }
}
