/*
 * Drives the rain and lightning effects. While isLightning holds, Lightning turns lighter on for a
 * random on-duration, then off for a random off-duration, and repeats; clearing the flag ends the
 * loop after its current pause.
 */
using UnityEngine;
using System.Collections;

public class Rain : MonoBehaviour
{
    public float offDurationMin;
    public float offDurationMax;
    public float onDurationMin;
    public float onDurationMax;
    public MeshRenderer lighter;
    public bool isLightning = false;
    public ParticleSystem wind;
    public ParticleSystem rainSheet;

    void Start()
    {
        // If isLightning is false at start, this loop ends at once, and a later SetRain(true,
        // true) starts it.
        StartCoroutine(Lightning());
    }

    public void SetTargetParent(Transform target)
    {
        // Attaches the effect to target at zero local offset and rotation.
        transform.parent = target;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public void SetRain(bool value, bool withLightning=false)
    {
        if(value)
        {
            rainSheet.Play();

            isLightning = withLightning;
          
            if(withLightning)
            {
                StartCoroutine(Lightning());
            }
            else
                StopCoroutine(Lightning());


        }
        else
        {
            isLightning = false;
            rainSheet.Stop();
        }
    }
    
    IEnumerator Lightning()
    {
        while(isLightning)
        {
            lighter.enabled = true;
            yield return Yielders.Get(Random.Range(onDurationMin, onDurationMax));
            lighter.enabled = false;
            yield return Yielders.Get(Random.Range(offDurationMin, offDurationMax));
        }
    }
}
