using UnityEngine;

/// <summary>
/// You can't see Skybox in edit mode
/// This script is used to see your skybox layout
/// Attach this to your main camera. If you turn off the Script, then camera rotation will stop.
/// </summary>

[ExecuteInEditMode]
public class RotateCameraInEdit : MonoBehaviour {

    [SerializeField]
    private Transform target;                           // camera target
    [SerializeField]
    private float panSpeed = 1f;                        //pan speed

    void Update()
    {
        // Turns panSpeed degrees about Y every frame, also in edit mode, so the speed follows the
        // frame rate.
        transform.Rotate(0, panSpeed, 0);
    }
	
}
