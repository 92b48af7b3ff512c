/*
 * Exposes the world camera and menu camera through a static instance, which the most recently
 * woken StageWorld overwrites.
 */
using UnityEngine;

public class StageWorld : MonoBehaviour 
{
    public static StageWorld instance = null;
    [SerializeField]
    public Camera worldCamera;
 
    [SerializeField]
    public GameObject mainMenuCamera;


    private void Awake()
    {
        instance = this;
    }
}
