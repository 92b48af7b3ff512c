using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stage's button on the map; a click opens that stage through the StageSelectManager.
/// </summary>
public class StageButton : MonoBehaviour
{
    [SerializeField]
    private Text numberText;

    /// <summary>
    /// Shows the 0-based index as a 1-based number, e.g. 0 shows "1".
    /// </summary>
    public void SetNumber(int index)
    {
        numberText.text = (index + 1).ToString();
        // The button's name is "Stage N" by now, which OnClickStage reads back.
        GetComponent<Button>().onClick.AddListener(() => StageSelectManager.Instance.OnClickStage(name));
    }
}
