using UnityEngine;

/// <summary>
/// Pairs each stage point of a map area with its position on the road, in curve point indexes.
/// </summary>
public class PathIndexer : MonoBehaviour
{
    public Transform[] points;
    public int[] pathIndex;
}
