using UnityEngine;

/// <summary>
/// Keeps the map camera over the board: centres it between two transforms and holds it within the
/// pan bounds (bounds x, y are world x, z).
/// </summary>
public class CameraFocus : MonoBehaviour
{
    private Vector2 topRight;
    private Vector2 botLeft;

    public void SetBounds(Vector2 topRight, Vector2 botLeft)
    {
        this.topRight = topRight;
        this.botLeft = botLeft;
    }

    public Vector3 FocusCamera(Transform p0, Transform p1)
    {
        return Vector3.Lerp(p0.position, p1.position, 0.5f);
    }

    // The camera keeps its height.
    public Vector3 SimpleBound(Vector3 position)
    {
        return new Vector3(Mathf.Clamp(position.x, botLeft.x, topRight.x), transform.position.y, Mathf.Clamp(position.z, botLeft.y, topRight.y));
    }
}
