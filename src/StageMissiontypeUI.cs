/*
 * Holds inspector references to the rampage, coin and protect quest UI objects and has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageMissiontypeUI : MonoBehaviour
{
    [SerializeField]
    private GameObject rampageQuestUI;

    [SerializeField]
    private GameObject coinQuestUI;

    [SerializeField]
    private GameObject protectQuestUI;
}
