/*
 * Hands the map board's shader values to its material through a static instance set on wake; each
 * SetProperties call writes all ten floats onto whatever material currentMaterial holds at that
 * moment.
 */
using UnityEngine;

/// <summary>
/// The board the map is drawn on: its current material takes the shader values the map camera
/// blends.
/// </summary>
public class RenderBoard : MonoBehaviour
{
    /// <summary>
    /// Holds the latest RenderBoard to run Awake, and stays null until one has.
    /// </summary>
    public static RenderBoard instance = null;

    public Camera colorMaskCamera;
    public Material currentMaterial;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Replacing currentMaterial first sends later calls to the new material, while the old one
    /// keeps the values it was last given.
    /// </summary>
    public void SetProperties(float grayPower, float lightPower, float saturation, float vignetteShade, float vignetteColorIgnore,
                              float colorToGray, float boardLight, float allSaturation, float litTrueSaturation, float colorMask)
    {
        currentMaterial.SetFloat("_GrayPow", grayPower);
        currentMaterial.SetFloat("_LightPow", lightPower);
        currentMaterial.SetFloat("_LitSaturation", saturation);
        currentMaterial.SetFloat("_VigBW", vignetteShade);
        currentMaterial.SetFloat("_VigCI", vignetteColorIgnore);
        currentMaterial.SetFloat("_ColoredToGray", colorToGray);
        currentMaterial.SetFloat("_BoardLight", boardLight);
        currentMaterial.SetFloat("_TrueSaturation", allSaturation);
        currentMaterial.SetFloat("_LitTrueSat", litTrueSaturation);
        currentMaterial.SetFloat("_ColorMask", colorMask);
    }
}
