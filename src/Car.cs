using UnityEngine;

/// <summary>
/// The player's car; its weapons fire only while it is started.
/// </summary>
public class Car : MonoBehaviour
{
    public bool isStarted;
}
