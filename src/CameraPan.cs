/*
 * Pans the stage-select camera by mouse drag or a single touch and keeps it gliding after release.
 * It clamps the result to the area bounds and blends board shader settings by how far the camera
 * sits along that area. Update turns input into targetPos, bounds it through CameraFocus and eases
 * the transform toward it. The focus coroutines write the same targetPos, and the camera size
 * through ShareProjectionSize. Nothing runs unless isUsingSelectCamera is set, which CameraHolder
 * does in its stage setup.
 */
using System.Collections;
using UnityEngine;

public class CameraPan : MonoBehaviour
{
    private const string _GrayPow = "_GrayPow";
    private const string _LightPow = "_LightPow";
    private const string _Saturation = "_LitSaturation";
    private const string _VigBW = "_VigBW";
    private const string _VigCI = "_VigCI";

    [Range(0.02f, 0.2f)]
    public float sensitivity = 0.05f;
    [Range(0.02f, 2f)]
    public float holdLength = 0.5f;
    [Range(0.01f, 1f)]
    public float speedDecay = 0.5f;
    [Range(0f, 0.99f)]
    public float overallDampen;
    public Vector2 botleftBounds;
    public Vector2 topRightBounds;

    [Range(0f, 1f)]
    public float progress;

    public Material mat;
    public WeatherSettings[] weathers;

    public bool isUsingSelectCamera;

    private bool isBounded = true;
    private float swipeSpeed;
    private bool isReading;
    private bool isFocused;
    private Vector2 tapPoint;
    private Vector2 currentPoint;

    private Vector3 startPos;
    private Vector3 targetPos;
    private Vector3 direction;
    private Vector3 boundedPosition;
    private Vector3 boundOffset;

    private float swipeTime;
    private float overallDistance;
    public ShareProjectionSize sharedProjection;
    private CameraFocus focus;
    private float cachedVal;
    private int lerpFocusInstances;
    private int lerpPanFocusInstances;
    private void Awake()
    {
        sharedProjection = GetComponent<ShareProjectionSize>();
        focus = GetComponent<CameraFocus>();
    }
    private void Start()
    {
        // The start lies at fraction progress along the line from the bottom-left to the top-right
        // bound; the Vector2 bounds widen to Vector3 with z zero.
        targetPos = Vector3.Lerp(botleftBounds, topRightBounds, progress);
        focus.SetBounds(topRightBounds, botleftBounds);
        // This is the length of the whole diagonal, which Update uses to turn distance from the
        // top-right corner into a 0-to-1 progress.
        overallDistance = (botleftBounds - topRightBounds).magnitude;
        boundOffset = Vector3.zero;
        direction = Vector3.zero;
        isFocused = false;
        isReading = false;
    }

    private void Update()
    {
        if (!isUsingSelectCamera)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isReading = true;
            tapPoint = Input.mousePosition;
            startPos = transform.position;
            swipeTime = 0f;
            currentPoint = tapPoint;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isReading = false;
        }
        // Reading goes on while the button is held or exactly one finger touches, and the drag
        // moves the target by the offset from the tap point times sensitivity.
        if (isReading || Input.touchCount == 1)
        {
            swipeTime += Time.unscaledDeltaTime;
            currentPoint = Input.mousePosition;
            direction = (tapPoint - currentPoint) * sensitivity;
            var averageSpeed = direction.magnitude / swipeTime;
            // The average drag speed fades toward zero as the hold nears holdLength and is capped
            // at the drag length. For example, an average of 8 at swipeTime 0.25 with holdLength
            // 0.5 gives 4, or less if the drag is shorter.
            swipeSpeed = (Mathf.Clamp(Mathf.Lerp(averageSpeed, 0f, swipeTime / holdLength), 0f, direction.magnitude));
            targetPos = startPos + direction;
        }
        else
        {
            if (swipeSpeed > 0f)
            {
                // Each idle frame moves the speed toward zero by speedDecay, so at 0.5 it halves
                // every frame and the glide along the last direction fades out quickly.
                swipeSpeed = Mathf.Lerp(swipeSpeed, 0f, speedDecay);
            }
            targetPos += direction * swipeSpeed * Time.deltaTime;
        }

        if (isBounded)
        {
            boundedPosition = focus.SimpleBound(targetPos);
        }
        else
        {
            boundedPosition = new Vector3(targetPos.x, 0f, targetPos.z);
        }
        // With overallDampen 0 the camera snaps to the target, and at 0.9 it covers a tenth of the
        // gap each frame.
        transform.position = Vector3.Lerp(transform.position, boundedPosition, 1f - overallDampen);

        var dist = (topRightBounds - new Vector2(boundedPosition.x, boundedPosition.z)).magnitude;
        // Distance zero from the top-right corner gives 1, and a full diagonal away gives 0.
        var lerpedPValue = 1f - (dist / overallDistance);
        if (isUsingSelectCamera)
        {
            UpdateCameraEffects(lerpedPValue);
        }
    }

    public void SetCameraFocus(Transform p0, Transform p1, float size)
    {
        StartCoroutine(LerpedPanFocus(p0, p1));
        StartCoroutine(LerpFocus(size));
    }

    private IEnumerator LerpFocus(float size)
    {
        float t = 0, duration = 2f;
        // This counts the running size blends: while two or more run, each exits at its next step,
        // and the counter drops as they end.
        lerpFocusInstances++;
        while (t < duration)
        {
            t += Time.unscaledDeltaTime;
            yield return Yielders.EndOfFrame;
            if (lerpFocusInstances >= 2)
            {
                break;
            }
            // Blending from the size already reached, not the starting size, makes the change ease
            // out.
            var trueSize = Mathf.Lerp(sharedProjection.size, size, t / duration);
            sharedProjection.ChangeCameraSize(trueSize);
        }
        lerpFocusInstances--;
        yield break;
    }

    private IEnumerator LerpedPanFocus(Transform p0, Transform p1)
    {
        float t = 0, duration = 2f;
        lerpPanFocusInstances++;
        while (t < duration)
        {

            t += Time.unscaledDeltaTime;
            yield return Yielders.EndOfFrame;
            // A newer pan blend or a fresh drag stops this one, so user input takes over at once.
            if (lerpPanFocusInstances > 1 || isReading)
            {
                break;
            }
            targetPos = Vector3.Lerp(transform.position, focus.FocusCamera(p0, p1), t / duration);
            targetPos += direction * swipeSpeed * Time.deltaTime;
        }
        lerpPanFocusInstances--;
        yield break;
    }


    private void UpdateCameraEffects(float lerpedPValue)
    {
        if (lerpedPValue == cachedVal)
        {
            return;
        }

        int length = weathers.Length;
        // This picks the weather entry; with four entries, progress 0.5 gives round(5 / 5) = 1.
        int index = Mathf.RoundToInt((lerpedPValue * 10f) / (length + 1));
        float lerp = ((lerpedPValue * 10f) % length) / length;
        // The blend factor per frame is ten times the unscaled frame time, so each shader value
        // moves toward the chosen weather gradually.
        lerp = Time.unscaledDeltaTime * 10f;
        float grayP = Mathf.Lerp(mat.GetFloat(_GrayPow), weathers[index].grayPower, lerp);
        float lightP = Mathf.Lerp(mat.GetFloat(_LightPow), weathers[index].lightPower, lerp);
        float lsat = Mathf.Lerp(mat.GetFloat(_Saturation), weathers[index].saturation, lerp);
        float vigBW = Mathf.Lerp(mat.GetFloat(_VigBW), weathers[index].vignetteShade, lerp);
        float vigCI = Mathf.Lerp(mat.GetFloat(_VigCI), weathers[index].vignetteColorIgnore, lerp);
        float cgray = Mathf.Lerp(mat.GetFloat("_ColoredToGray"), weathers[index].colorToGray, lerp);
        float BLight = Mathf.Lerp(mat.GetFloat("_BoardLight"), weathers[index].boardLight, lerp);
        float tSat = Mathf.Lerp(mat.GetFloat("_TrueSaturation"), weathers[index].allSaturation, lerp);
        float lTsat = Mathf.Lerp(mat.GetFloat("_LitTrueSat"), weathers[index].litTrueSaturation, lerp);

        RenderBoard.instance.SetProperties(grayP, lightP, lsat, vigBW, vigCI, cgray, BLight, tSat, lTsat, 0f);

    }
}
