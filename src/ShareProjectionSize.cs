/*
 * Keeps the orthographic size and enabled state of its own camera, a button camera and a set of
 * shared cameras in step, clamping sizes to a range.
 */
using UnityEngine;

public class ShareProjectionSize : MonoBehaviour
{
    public Camera[] sharedCamera;
    public Camera cam;
    public Camera buttonCam;

    public float size;
    public float maxSize = 28;
    public float minSize = 15;

    private void Awake()
    {
        cam = GetComponent<Camera>();
        size = cam.orthographicSize;
    }

    public void ChangeCameraSize(float value)
    {
        // With the default range, a request of 30 becomes 28 and 10 becomes 15, and size records
        // the clamped value.
        value = Mathf.Clamp(value, minSize, maxSize);
        // The own and button cameras are set only inside the loop, so an empty sharedCamera array
        // leaves them unchanged.
        for (var i = 0; i < sharedCamera.Length; i++)
        {
            cam.orthographicSize = value;
            sharedCamera[i].orthographicSize = value;
            buttonCam.orthographicSize = value;
        }
        size = value;
    }

    public void EnableCameras(bool value)
    {
        for (var i = 0; i < sharedCamera.Length; i++)
        {
            cam.enabled = value;
            sharedCamera[i].enabled = value;
            buttonCam.enabled = value;
        }
    }
}
