using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission line of the HUD, on an object holding a Text. trueLabel is the mission's own text;
/// the missions add their counters and timers to it.
/// </summary>
public class MissionSign : MonoBehaviour
{
    public string trueLabel;

    /// <summary>
    /// Timed labels show in yellow and urgent ones in red.
    /// </summary>
    public void SetLabel(string text, bool isTimed, bool isUrgent)
    {
        Text label = GetComponent<Text>();
        label.text = text;
        label.color = isUrgent ? Color.red : (isTimed ? Color.yellow : Color.white);
    }
}
