using UnityEngine;

/// <summary>
/// Rides on the player's car and carries the start node of the path drawn to the mission.
/// </summary>
public class MissionNavigator : MonoBehaviour
{
    private static MissionNavigator _instance;

    public static MissionNavigator Instance
    {
        get { return _instance; }
    }

    // Set when a delivery starts.
    public bool enableUponSwitchCircle;
    // Set by a main rampage, whose zombies come to the player.
    public bool forceOff;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The node becomes a child of the car, so a path sought from it starts where the car is.
    /// </summary>
    public void positionStartNode(Transform node)
    {
        node.SetParent(transform);
        node.localPosition = Vector3.zero;
    }
}
