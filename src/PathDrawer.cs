using System.Collections;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Draws the way to the mission with the LineRenderer on this object, from paths that the Seeker
/// on this object finds.
/// </summary>
public class PathDrawer : MonoBehaviour
{
    private const float seekInterval = 1f;

    private Seeker seeker;
    private LineRenderer line;
    private Transform start;
    private Transform end;

    private void Awake()
    {
        seeker = GetComponent<Seeker>();
        line = GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Seeks the path again every second, so the line follows a moving start.
    /// </summary>
    public void StartSeekingPath(Transform start, Transform end)
    {
        StopDrawingPath();
        this.start = start;
        this.end = end;
        StartCoroutine("SeekPath");
    }

    /// <summary>
    /// Seeks and draws the path once.
    /// </summary>
    public void PreStartPathFinding(Transform start, Transform end)
    {
        seeker.StartPath(start.position, end.position, DrawPath);
    }

    public void StopDrawingPath()
    {
        StopCoroutine("SeekPath");
        line.SetVertexCount(0);
    }

    private IEnumerator SeekPath()
    {
        while (true)
        {
            PreStartPathFinding(start, end);
            yield return Yielders.Get(seekInterval);
        }
    }

    private void DrawPath(Path path)
    {
        line.SetVertexCount(path.vectorPath.Count);
        line.SetPositions(path.vectorPath.ToArray());
    }
}
