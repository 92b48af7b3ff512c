/*
 * Moves an object along a Bezier road. MoveAlongRoad places it at a fractional path index, and
 * Move runs an eased coroutine that steps that index from start to target. Move refuses to start a
 * new coroutine while one is running.
 */
using System.Collections;
using UnityEngine;

public class RoadMovement : MonoBehaviour
{
    [Range(0.5f, 5f)]
    public float speed = 1f;
    public BezierCurve curve;
    public float pos;
    public Transform shifter;
    public bool isMoving;
    private Transform model;
    private float duration = 3f;

    public void MoveAlongRoad(float indexPosition)
    {
        if (curve == null)
        {
            curve = transform.parent.FindChild("RoadPath").GetComponent<BezierCurve>();
        }
        // An out-of-range index leaves the object where it is.
        if (indexPosition > curve.points.Length || indexPosition < 0f)
        {
            return;
        }
        indexPosition += curve.bearing;
        var index = Mathf.FloorToInt(indexPosition);
        // This rounds down to a multiple of bearing; with bearing 3 and input 4.5, the shifted 7.5
        // gives offset 6 and a segment fraction of 0.5.
        var offset = index - index % curve.bearing;

        var normalizedIndex = (indexPosition - offset) / curve.bearing;
        transform.position = curve.GetPoint(offset, normalizedIndex);
        var lookRotation = Quaternion.LookRotation(curve.GetDirection(offset, normalizedIndex));
        shifter.localRotation = lookRotation;
    }

    public void Move(float currentPathIndex, float targetPathIndex)
    {
        if (!isMoving)
        {
            StartCoroutine(MoveIEnum(currentPathIndex, targetPathIndex));
        }
    }

    private IEnumerator MoveIEnum(float currentPathIndex, float targetPathIndex)
    {
        var t = 0f;
        float yFloat = 0f;
        float val = 0f;
        // Flipping the shifter's z scale turns the model around when it moves to a lower index.
        shifter.localScale = new Vector3(1f, 1f, (targetPathIndex - currentPathIndex) >= 0f ? 1 : -1);
        isMoving = true;
        while (t < duration)
        {
            // With speed 1 the whole move takes three real seconds, and at speed 2 it takes 1.5.
            t += Time.unscaledDeltaTime * speed;

            // This eases the progress: halfway through, sin(pi/4) times 0.5 gives about 0.35, and
            // at the end both factors reach 1.
            yFloat = Mathf.Abs(Mathf.Sin((Mathf.PI / 2f) * t / duration));

            val = yFloat * t / duration;

            yield return Yielders.EndOfFrame;
            MoveAlongRoad(Mathf.Lerp(currentPathIndex, targetPathIndex, val));
        }
        isMoving = false;
    }
}
