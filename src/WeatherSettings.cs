using System;

/// <summary>
/// Board shader values for one weather on the stage map; CameraPan blends towards them.
/// </summary>
[Serializable]
public class WeatherSettings
{
    public float grayPower;
    public float lightPower;
    public float saturation;
    public float vignetteShade;
    public float vignetteColorIgnore;
    public float colorToGray;
    public float boardLight;
    public float allSaturation;
    public float litTrueSaturation;
}
