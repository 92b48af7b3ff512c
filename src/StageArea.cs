/*
 * Sets up one area of the stage map. It collects the stage points under its first child and places
 * mission icons, flags and numbered buttons on them. It also moves the area's player between
 * stages along the road. A button click parses the stage number back from the button name, moves
 * the player and asks StageSelectPopup to focus from the player to that stage. When the popup
 * hides, the focus goes back toward the pan camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageArea : MonoBehaviour
{
    #region public variables

    public GameObject completed;
    public GameObject inCompleted;
    public GameObject flag;
    public GameObject zombiePrefab;
    public GameObject defendPrefab;
    public GameObject rescuePrefab;

    public GameObject buttonPrefab;

    public Button areaButton;
    public StagePlayer player;
    public PathIndexer pathIndexer;
    #endregion
    #region Private variables

    private Transform stagesHolder;
    private Transform[] points;
    private StageButton[] buttons;
    private Transform worldCanvas;
    private CameraPan cameraPan;
    private Vector3 cameraFocus;
    private int lastIndex;
    private float lastIndexPosition;

    public bool isPlayerMoving
    {
        get
        {
            return player.isMoving;
        }
    }

    #endregion

    #region Monobehavior Functions

    private void Awake()
    {
        // Child order matters: child 0 holds the stage points and PathIndexer, child 1 is the
        // world-space canvas, and a child named Player carries StagePlayer.
        stagesHolder = transform.GetChild(0);
        pathIndexer = stagesHolder.GetComponent<PathIndexer>();
        worldCanvas = transform.GetChild(1);
        player = transform.FindChild("Player").GetComponent<StagePlayer>();
        cameraPan = CameraHolder.instance.worldCamera.GetComponent<CameraPan>();
        points = new Transform[stagesHolder.childCount];
        // There is one slot per stage point, and InstantiateButton fills each slot when it is
        // called.
        buttons = new StageButton[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = stagesHolder.GetChild(i);
        }
    }

    private void Start()
    {
        StageSelectPopup.Instance.OnHide += OnHide;
    }

    #endregion

    public void SetIcons(string MisionType, int index, bool isCompleted)
    {
        GameObject zombie;
        // Any mission type string other than Rescue or Defend falls back to the plain zombie
        // prefab.
        switch (MisionType)
        {
            case "Rescue":
                zombie = rescuePrefab;
                break;
            case "Defend":
                zombie = defendPrefab;
                break;
            default:
                zombie = zombiePrefab;
                break;
        }

        var flag = Instantiate(this.flag);
        flag.transform.parent = points[index].transform;
        flag.transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 330f));
        flag.transform.localPosition = Vector3.zero;
        // Layer 2 is Unity's built-in Ignore Raycast layer, so the first child of a completed flag
        // stops catching raycasts.
        flag.transform.GetChild(0).gameObject.layer = isCompleted ? 2 : 0;
        flag.transform.GetChild(0).GetComponent<SpriteRenderer>().color = isCompleted ? (Color)new Color32(255, 175, 0, 255) : Color.white;
        flag.transform.GetChild(1).gameObject.SetActive(isCompleted);

        var go = Instantiate(zombie);
        go.transform.parent = points[index].transform;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = Vector3.zero;
    }

    public StageButton InstantiateButton(int i)
    {
        var btnObj = Instantiate(buttonPrefab);
        buttons[i] = btnObj.GetComponent<StageButton>();
        buttons[i].transform.SetParent(worldCanvas.transform.GetChild(0), true);
        buttons[i].transform.position = points[i].position;
        buttons[i].transform.localRotation = Quaternion.identity;
        // OnClickStage parses this one-based name back, so Stage 3 stands for index 2.
        buttons[i].name = "Stage " + (i + 1);

        buttons[i].SetNumber(i);
        return buttons[i];
    }

    public void SetPlayerPosition(int index)
    {
        if (index >= 0)
        {
            MoveCurrentStage(index);
        }
        else
        {
            // A negative index resets the stored position, so the player starts from stage 0.
            lastIndexPosition = 0f;
            lastIndex = 0;
            MoveCurrentStage(0);
        }
    }

    public void OnClickStage(string name)
    {
        if (isPlayerMoving)
        {
            return;
        }
        // Removing the six characters of the Stage prefix and subtracting one gives the index, so
        // Stage 3 yields 2.
        int index = Mathf.Clamp((System.Convert.ToInt32(name.Remove(0, 6)) - 1), 0, points.Length);
        MoveCurrentStage(index);
        var playerPos = player.transform;
        var targetPos = pathIndexer.points[index];
        StageSelectPopup.Instance.SetCameraFocus(playerPos, targetPos, 20);
        areaButton.gameObject.SetActive(true);
    }

    private void MoveCurrentStage(int index)
    {
        // The start comes from the last stage reached, raised to at least 2, so a fresh 0 becomes
        // 2.
        var playerPos = Mathf.Clamp(lastIndexPosition, 2, pathIndexer.pathIndex.Length);
        var stageIndex = pathIndexer.pathIndex[index];
        player.MovePlayerToPathIndex(playerPos, stageIndex);
        lastIndex = index;
        // This stores the target path index so that the next move starts from this stage.
        lastIndexPosition = pathIndexer.pathIndex[lastIndex];
    }

    private void OnHide()
    {
        Debug.Log(StageSelectPopup.Instance.gameObject.name);
        StageSelectPopup.Instance.SetCameraFocus(player.transform, cameraPan.transform, 30f);
    }
}
