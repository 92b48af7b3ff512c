/*
 * Configures one quest row. Awake caches the description text from the second child.
 * SetStageQuestUIInfo hides all four mission icons, colours the count and description white for a
 * main quest or gray otherwise, and writes the description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageQuestUI : MonoBehaviour
{
    public ZombieCityMissionType missionType;
    public bool isMain;
    private Text description;
    [SerializeField]
    private Text count;
    private Color questColor;
    private RectTransform rectTransform;

    [SerializeField]
    private Image rampageIcon;
    [SerializeField]
    private Image coinIcon;
    [SerializeField]
    private Image rescueIcon;
    [SerializeField]
    private Image defendIcon;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        questColor = Color.white;
        Transform icon = transform.GetChild(0).GetChild(0);
        // This expects a Text component on child 1, so the row's children must keep that order.
        description = transform.GetChild(1).GetComponent<Text>();
    }

    public void SetStageQuestUIInfo(ZombieCityMissionType missionType, string description, int count, bool isMain)
    {
        // Every icon starts hidden so that no icon from an earlier call stays visible.
        rampageIcon.gameObject.SetActive(false);
        coinIcon.gameObject.SetActive(false);
        rescueIcon.gameObject.SetActive(false);
        defendIcon.gameObject.SetActive(false);

        switch (missionType)
        {
            case ZombieCityMissionType.Rampage:
                break;
            case ZombieCityMissionType.Defend:
                break;
            case ZombieCityMissionType.Coins:
                break;
            case ZombieCityMissionType.Rescue:
                break;
            default:
                break;
        }

        questColor = isMain ? Color.white : Color.gray;
        this.count.color = questColor;
        this.description.color = questColor;
        this.description.text = description;

    }
}
