using UnityEngine;

/// <summary>
/// Has no members; it marks the waypoint finder of a center block.
/// </summary>
public class FindWP : MonoBehaviour
{

}
