using UnityEngine;

/// <summary>
/// A road of Bezier segments through points in world space. Each segment spans bearing + 1 points
/// and shares its end point with the next one, e.g. points 0-3, 3-6 for bearing 3.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    public int bearing = 3;
    public Vector3[] points;

    /// <summary>
    /// The point at t (0..1) of the segment that starts at point index offset.
    /// </summary>
    public Vector3 GetPoint(int offset, float t)
    {
        Vector3[] p = Reduce(offset, t);
        return Vector3.Lerp(p[0], p[1], t);
    }

    public Vector3 GetDirection(int offset, float t)
    {
        Vector3[] p = Reduce(offset, t);
        return (p[1] - p[0]).normalized;
    }

    // De Casteljau steps down to the two points whose line is tangent at t.
    private Vector3[] Reduce(int offset, float t)
    {
        Vector3[] p = new Vector3[bearing + 1];
        System.Array.Copy(points, offset, p, 0, bearing + 1);
        for (int k = bearing; k > 1; k--)
        {
            for (int i = 0; i < k; i++)
            {
                p[i] = Vector3.Lerp(p[i], p[i + 1], t);
            }
        }
        return p;
    }
}
