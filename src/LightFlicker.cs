/*
 * Drives the intensity of the Light on the same object every frame, between minFlicker and
 * maxFlicker. In hard mode it jumps to a random value at most updatePerSec times a second; in
 * smooth mode it follows a rectified sine wave.
 */
using UnityEngine;


/// <summary>
/// Flickers the intensity of the attached light, either in hard random steps or smoothly.
/// </summary>
public class LightFlicker : MonoBehaviour {

    [Range(0f, 8f)]
    public float minFlicker;
    [Range(0f, 8f)]
    public float maxFlicker = 8f;
    [Range(1f, 10f)]
    public float updatePerSec = 1f;

    public bool smoothFlicker = true;
    public bool smoothRandom = false;

    private Light lit;
    private float litIntensity;
    private float ticker;

    private float randomFactor = 1f;

    void Awake()
    {
        lit = GetComponent<Light>();
        // Disables the component when no Light is present, so Update never touches a null light.
        enabled = lit != null;
    }

    void Update()
    {
        if (!smoothFlicker)
            DoHardFlicker();
        else
            DoSmoothFlicker();
    }

    void DoHardFlicker()
    {
        float time = Time.realtimeSinceStartup;
        if (time > this.ticker)
        {
            lit.intensity = Random.Range(minFlicker, maxFlicker);
            this.ticker = Time.realtimeSinceStartup + 1f / updatePerSec;
        }
    }

    void DoSmoothFlicker()
    {
        float v = Time.realtimeSinceStartup * updatePerSec * randomFactor;
        // |sin| maps the phase to 0..1. For example, updatePerSec 2 and randomFactor 1 give one
        // bright-dark cycle about every 1.57 seconds.
        float p = Mathf.Abs(Mathf.Sin(v));

        if (smoothRandom && Time.realtimeSinceStartup > ticker)
        {
            randomFactor = Random.Range(0f, 1f);
            this.ticker = Time.realtimeSinceStartup + 1f / updatePerSec;
        }

        lit.intensity = Mathf.Lerp(minFlicker, maxFlicker, p);
    }
}
