/*
 * Waits one Yielders.EndOfFrame after start, then instantiates the given prefab if the scene has
 * no EventSystem.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    public GameObject eventSystem;

    private IEnumerator Start()
    {
        yield return Yielders.EndOfFrame;

        if (!FindObjectOfType<EventSystem>())
        {
            Instantiate(eventSystem);
        }
    }
}
