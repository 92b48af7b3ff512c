using System;
using UnityEngine;

/// <summary>
/// Sets the stage's weather: one weather object per WeatherType is shown, with or without rain.
/// </summary>
public class WeatherManager : MonoBehaviour
{
    private static WeatherManager _instance = null;

    public static WeatherManager Instance
    {
        get
        {
            // Found in the scene when asked for before its own Awake, e.g. by GameManager.Awake.
            if (_instance == null)
            {
                _instance = FindObjectOfType<WeatherManager>();
            }
            return _instance;
        }
    }

    // One per WeatherType in the enum's order; RandomWeather has none.
    [SerializeField]
    private GameObject[] weathers;
    [SerializeField]
    private Rain rain;

    public WeatherType currentWeather;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// weather is a WeatherType name; RandomWeather picks one of the first four.
    /// </summary>
    public void InitializeWeather(string weather)
    {
        WeatherType type = (WeatherType)Enum.Parse(typeof(WeatherType), weather);
        if (type == WeatherType.RandomWeather)
        {
            type = (WeatherType)UnityEngine.Random.Range(0, 4);
        }
        SetWeather(type, false, false);
    }

    public void SetWeather(WeatherType type, bool isRaining, bool withLightning)
    {
        currentWeather = type;
        for (int i = 0; i < weathers.Length; i++)
        {
            weathers[i].SetActive(i == (int)type);
        }
        rain.SetRain(isRaining, withLightning);
    }
}
