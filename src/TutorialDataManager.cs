/*
 * Holds tutorial entries, each with a title, tip text and icon string, in a list read by
 * zero-based index.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialData {
    public string Title { get; set; }
    public string TipText { get; set; }
    public string Icon { get; set; }
}
public class TutorialDataManager {

    public List<TutorialData> TutorialList { get; set; }
    public TutorialData GetTutorialByIndex(int index) {
        return TutorialList[index];
    }

}
