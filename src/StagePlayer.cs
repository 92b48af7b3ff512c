/*
 * Gives StageArea a player facade over the RoadMovement on the same object, forwarding moves and
 * reporting whether it is moving.
 */
using UnityEngine;

public class StagePlayer : MonoBehaviour
{
    private RoadMovement roadMovement;
    public bool isMoving
    {
        get
        {
            return roadMovement.isMoving;
        }
    }

    private BezierCurve _bezierCurve;
    public BezierCurve bezierCurve
    {
        get
        {
            // The getter falls back to the movement's curve until it has cached a non-null one.
            _bezierCurve = _bezierCurve != null ? _bezierCurve : roadMovement.curve;
            return _bezierCurve;
        }
    }

    private void Awake()
    {
        roadMovement = GetComponent<RoadMovement>();
    }

    public void MovePlayerToPathIndex(float currentPathIndex, float targetPathIndex)
    {
        roadMovement.Move(currentPathIndex, targetPathIndex);
    }
}
