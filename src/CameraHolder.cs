/*
 * Switches the scene between a menu setup and a stage-select setup, and hides its own canvas while
 * the on-camera canvas is shown. Awake fetches the CameraPan from the world camera and registers
 * UseCamera as OnCameraManager's canvas callback. Start then applies the menu setup and hands
 * RenderBoard the world camera's first child camera. SwitchSetup reads camPan, so it can only run
 * after Awake.
 */
using UnityEngine;

public class CameraHolder : MonoBehaviour
{
    private static CameraHolder _instance = null;

    public static CameraHolder instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed holder as null, so the lookup
            // runs again and finds the holder now in the scene.
            if (_instance == null || _instance.gameObject == null)
            {
                _instance = (CameraHolder)FindObjectOfType(typeof(CameraHolder));
            }
            return _instance;
        }
    }



    [SerializeField]
    public ShareProjectionSize worldCamera;
    [SerializeField]
    public GameObject mainCamera;
    [SerializeField]
    public GameObject stageUIObject;
    [SerializeField]
    public GameObject mainUIObject;


    [SerializeField]
    public Material mainRendererMat;
    [SerializeField]
    public Material stageRendererMat;
    [SerializeField]
    public Canvas canvas;

    private CameraPan camPan;

    private void Awake()
    {
        camPan = worldCamera.GetComponent<CameraPan>();
        // Plain assignment replaces any handler registered before, rather than adding to it.
        OnCameraManager.instance.OnShowCanvas = UseCamera;
        OnCameraManager.instance.ShowOnCameraCanvas(false);
    }

    void OnDestroy()
    {
        OnCameraManager.instance.OnShowCanvas -= UseCamera;
    }
    void Start()
    {

        SwitchSetup();
        RenderBoard.instance.colorMaskCamera = worldCamera.transform.GetChild(0).GetComponent<Camera>();
    }

    public void SwitchSetup(bool isMenu = true)
    {
        mainCamera.SetActive(isMenu);
        mainUIObject.SetActive(isMenu);
        stageUIObject.SetActive(!isMenu);
        worldCamera.EnableCameras(!isMenu);
        camPan.isUsingSelectCamera = !isMenu;
        camPan.enabled = !isMenu;
        RenderBoard.instance.currentMaterial = isMenu ? mainRendererMat : stageRendererMat;
        OnScreenManager.instance.ShowNavigationBarBack(!isMenu);
    }

    public void UseCamera(bool value)
    {
        // The holder's canvas is the inverse of the camera canvas, and a hidden camera canvas
        // refreshes the locked rewards below.
        canvas.enabled = !value;
        if (!camPan.enabled)
        {
            OnScreenManager.instance.ShowNavigationBarBack(value);
        }

        if (!value)
        {
            OnCameraManager.instance.cameraCanvas.rewardPanel._rewardManager.SetNewLockedRewards();
        }
    }
}
