using UnityEngine;

/// <summary>
/// The laser turret's beam. While the turret engages a target (isTurning) a shot, the beam's
/// LaserCollision trigger, runs along the beam from the turret to length and starts over, so every
/// zombie on the beam is hit once per run.
/// </summary>
public class Laser : MonoBehaviour
{
    [SerializeField] private GameObject line;
    [SerializeField] private Transform shot;
    [SerializeField] private float length = 20f;
    [SerializeField] private float shotSpeed = 40f;

    public bool isTurning;

    public void InitializeLaser()
    {
        EnableLine(false, null);
        ResetLine();
    }

    /// <summary>
    /// Shows or hides the beam (and its shot), and the particle with it when one is given.
    /// </summary>
    public void EnableLine(bool enable, ParticleSystem particle)
    {
        line.SetActive(enable);
        if (particle != null)
            particle.gameObject.SetActive(enable);
    }

    public void ResetLine()
    {
        isTurning = false;
        shot.localPosition = Vector3.zero;
    }

    void Update()
    {
        if (!isTurning)
            return;

        shot.localPosition += Vector3.forward * shotSpeed * Time.deltaTime;
        if (shot.localPosition.z > length)
            shot.localPosition = Vector3.zero;
    }
}
