/*
 * Floating world-space score or text label, made of a Text and a child copy Text that are kept in
 * step. Show and ShowString set the content and font size, place the label at a world position
 * facing away from the look-at transform, and start ShowIenum. ShowIenum scales the label up from
 * zero, drifts it along the look-at's up vector and fades it out over activeTime, then clears both
 * texts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WorldText : MonoBehaviour
{
    [SerializeField]
    private Text _uiText;
    private Text _uiCopyText;
    private Vector3 _direction;
    private Vector3 _originalScale;
    public float activeTime = 2;

    private int _maxScoreScale = 1000;

    private void Awake()
    {
        _uiText = GetComponent<Text>();
        // The first child must carry the copy Text, which receives the same text and font size.
        _uiCopyText = _uiText.transform.GetChild(0).GetComponent<Text>();
        _direction = Vector3.zero;
        _originalScale = transform.localScale;
        _uiText.enabled = false;
        _uiCopyText.enabled = false;
        transform.localScale = Vector3.zero;
    }

    public void Show(int score, Vector3 position, Transform lookAt)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        _uiText.enabled = true;
        _uiCopyText.enabled = true;
        _uiText.text = score.ToString();
        _uiCopyText.text = score.ToString();
        // Font size scales with score: 0 gives 50, 500 gives 75, and 1000 or more gives 100,
        // because Lerp clamps its input.
        _uiText.fontSize = Mathf.CeilToInt(Mathf.Lerp(50, 100, score / (float)_maxScoreScale));
        _uiCopyText.fontSize = _uiText.fontSize;
        transform.position = position;
        _direction = lookAt.up;
        transform.rotation = Quaternion.LookRotation(transform.position - lookAt.position, _direction);

        // A coroutine cannot start while the hierarchy is inactive, so the animation is skipped in
        // that case.
        if (gameObject.activeInHierarchy)
            StartCoroutine("ShowIenum");
    }

    public void ShowString(string text, Vector3 position, Transform lookAt)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        _uiText.enabled = true;
        _uiCopyText.enabled = true;
        _uiText.text = text.ToUpper();
        _uiCopyText.text = text.ToUpper();
        _uiText.fontSize = 100;
        _uiCopyText.fontSize = 100;
        transform.position = position;
        _direction = lookAt.up;
        transform.rotation = Quaternion.LookRotation(transform.position - lookAt.position, _direction);

        if (gameObject.activeInHierarchy)
            StartCoroutine("ShowIenum");
    }

    private IEnumerator ShowIenum()
    {
        float t = 0;
        Color c = _uiText.color;
        Color c2 = _uiCopyText.color;
        _uiText.color = new Color(c.r, c.g, c.b, 0);

        while (t < activeTime)
        {
            t += Time.deltaTime;

            yield return Yielders.EndOfFrame;

            // Drift speed falls linearly from about 5 units per second to 0; with activeTime 2,
            // the factor reaches 0 at t = 1.9.
            transform.position += _direction * Time.deltaTime * 5 * Mathf.Clamp01(1 - (t + 0.1f) / activeTime);
            _uiText.color = new Color(c.r, c.g, c.b, 1 - t / activeTime);
            _uiCopyText.color = new Color(c2.r, c2.g, c2.b, 1 - t / activeTime);
            // The label reaches full scale at 1/6.5 of activeTime, about 0.31 s for activeTime 2.
            transform.localScale = Vector3.Lerp(Vector3.zero, _originalScale, Mathf.Clamp01(6.5f * t / activeTime));
        }

        _uiText.text = string.Empty;
        _uiCopyText.text = string.Empty;
        _uiText.enabled = false;
        _uiCopyText.enabled = false;
    }
}
