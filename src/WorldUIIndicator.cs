/*
 * World-space marker with an icon, a line and a text background that animate open and closed. Set
 * places the marker, aims it away from the look-at transform and sizes the background from the
 * text length. ShowIenum grows the line and then the background in two half-second phases;
 * HideIenum reverses this and dims the icon. The visibility callbacks replay these animations
 * while the marker is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WorldUIIndicator : MonoBehaviour {

    private string _lastText = string.Empty;
    public float stepPerChar = 2;

    private Image _icon;
    [SerializeField]
    private Image _line;
    [SerializeField]
    private Image _textHolder;
    [SerializeField]
    private Text _text;
    public Transform lookTarget;
    private float _targetLengthBG;
    private bool isShown = false;

    private void Awake()
    {
        _icon = GetComponent<Image>();
    }

    public void Show(bool value)
    {
        // Show(true) expands at once when already visible; otherwise expansion waits for the next
        // OnBecameVisible.
        isShown = value;
        if (!value)
        {
            if (gameObject.activeInHierarchy)
                StartCoroutine("HideIenum");
        }
        else if (gameObject.activeInHierarchy && GetComponent<Renderer>().isVisible)
            StartCoroutine("ShowIenum");
    }

    private void Update()
    {
        if(lookTarget == null)
            return;

        if (isShown)
        {
            // Copies the target's orientation instead of looking at it, so the marker stays
            // parallel to the camera view.
            transform.rotation = Quaternion.LookRotation(lookTarget.forward, lookTarget.up);
        }
    }

    void OnBecameVisible()
    {
        if (isShown && gameObject.activeInHierarchy)
            StartCoroutine("ShowIenum");
    }

    void OnBecameInvisible()
    {
        // Becoming invisible closes the marker but leaves isShown true, so it reopens on the next
        // OnBecameVisible.
        if (isShown && gameObject.activeInHierarchy)
            StartCoroutine("HideIenum");
    }

    public void Set(string text, Vector3 position, Transform lookAt)
    {
        if(lookTarget != lookAt)
            lookTarget = lookAt;

        gameObject.SetActive(true);
        transform.position = position;
        transform.rotation = Quaternion.LookRotation(transform.position - lookAt.position, lookAt.up);

        _lastText = text;
        _text.text = text;
        // Target background width: the default stepPerChar of 2 and a 10-character text give 20.
        _targetLengthBG = stepPerChar * text.Length;
    }

    private IEnumerator ShowIenum()
    {
        // Each animation stops the other by name, so the latest Show or Hide takes over instead of
        // both driving the sizes.
        StopCoroutine("HideIenum");

        float t = 0;
        float duration = 0.5f;

        float _tLen = 10;
        float _fLen = 0;

        _icon.color = Color.white;
        // The background collapses to zero width first, so the line grows from 0 to 10 before the
        // background grows from 0 to _targetLengthBG.
        _textHolder.rectTransform.sizeDelta = new Vector2(_fLen, _textHolder.rectTransform.sizeDelta.y);

        while (t < duration)
        {
            t += Time.deltaTime;
            yield return Yielders.EndOfFrame;

            float l = Mathf.Lerp(_fLen, _tLen, t / duration);
            _line.rectTransform.sizeDelta = new Vector2(l, _line.rectTransform.sizeDelta.y);
        }


        t = 0;
        _tLen = _targetLengthBG;
        _fLen = 0;

        while (t < duration)
        {
            t += Time.deltaTime;
            yield return Yielders.EndOfFrame;

            float l = Mathf.Lerp(_fLen, _tLen, t / duration);
            _textHolder.rectTransform.sizeDelta = new Vector2(l, _textHolder.rectTransform.sizeDelta.y);
        }
    }

    private IEnumerator HideIenum()
    {
        StopCoroutine("ShowIenum");

        float t = 0;
        float duration = 0.5f;

        float _tLen = 0;
        float _fLen = _targetLengthBG;

        _textHolder.rectTransform.sizeDelta = new Vector2(_fLen, _textHolder.rectTransform.sizeDelta.y);

        while (t < duration)
        {
            t += Time.deltaTime;
            yield return Yielders.EndOfFrame;

            float l = Mathf.Lerp(_fLen, _tLen, t / duration);
            _textHolder.rectTransform.sizeDelta = new Vector2(l, _textHolder.rectTransform.sizeDelta.y);
        }

        _tLen = 0;
        _fLen = 10;

        t = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            yield return Yielders.EndOfFrame;

            float l = Mathf.Lerp(_fLen, _tLen, t / duration);
            _line.rectTransform.sizeDelta = new Vector2(l, _line.rectTransform.sizeDelta.y);
        }

        // The icon is left at half alpha; ShowIenum sets it back to opaque white.
        _icon.color = new Color(1,1,1,0.5f);
    }
}
