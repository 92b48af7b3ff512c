using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label and its shadow copy that always show the same text.
/// </summary>
public class CopyText : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private Text copy;

    public void SetText(string value)
    {
        text.text = value;
        copy.text = value;
    }
}
