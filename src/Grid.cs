/*
 * Draws grid lines in the editor's Scene view as gizmos. Horizontal lines are spaced by height and
 * vertical lines by width. Each set covers 800 units either side of the current camera. All lines
 * lie at z = 0.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
    public float width = 32.0f;
    public float height = 32.0f;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDrawGizmos()
    {
        Vector3 camPosition = Camera.current.transform.position;
        // Each line is snapped to a multiple of height, and the loop steps by the same amount, so
        // lines stay fixed as the camera moves. For example, with height 32 and y = 100:
        // Floor(3.125) * 32 = 96. Every line runs from -500 to 500 whatever the camera position.
        for (float y = camPosition.y - 800.0f; y < camPosition.y + 800.0f; y += height)
        {
            Gizmos.DrawLine(new Vector3(-500.0f, Mathf.Floor(y / height) * height, 0.0f),
                            new Vector3(500.0f, Mathf.Floor(y / height) * height, 0.0f));
        }

        for (float x = camPosition.x - 800.0f; x < camPosition.x + 800.0f; x += width)
        {
            Gizmos.DrawLine(new Vector3(Mathf.Floor(x / width) * width, -500.0f, 0.0f), 
                            new Vector3(Mathf.Floor(x / width) * width, 500.0f, 0.0f));
        }
    }
}
