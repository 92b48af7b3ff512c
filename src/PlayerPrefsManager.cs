using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Owns the saved data. Each section is kept as LitJson text under its own PlayerPrefs key; a section
/// never saved starts from the file of the same name in Resources.
/// </summary>
public class PlayerPrefsManager : MonoBehaviour
{
    private static PlayerPrefsManager _instance;

    public static PlayerPrefsManager Instance
    {
        get
        {
            // Made on first use and kept across scenes.
            if (_instance == null)
            {
                _instance = new GameObject("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
            }
            return _instance;
        }
    }

    public PlayerData PlayerData { get; private set; }
    public Rankings Rankings { get; private set; }
    public Rewards Rewards { get; private set; }
    public WeaponData WeaponData { get; private set; }
    public SideWeaponsData SideWeaponsData { get; private set; }

    // The JSON last saved or loaded per key.
    private Dictionary<string, string> saved = new Dictionary<string, string>();

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);

        PlayerData = Load<PlayerData>("PlayerData");
        Rankings = Load<Rankings>("Rankings");
        Rewards = Load<Rewards>("Rewards");
        WeaponData = Load<WeaponData>("WeaponData");
        SideWeaponsData = Load<SideWeaponsData>("SideWeaponsData");
    }

    /// <summary>
    /// Callers change the data in place, so each frame the sections that differ from the last save
    /// are written.
    /// </summary>
    private void LateUpdate()
    {
        Save("PlayerData", PlayerData);
        Save("Rankings", Rankings);
        Save("Rewards", Rewards);
        Save("WeaponData", WeaponData);
        Save("SideWeaponsData", SideWeaponsData);
    }

    private T Load<T>(string key)
    {
        string json = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : ((TextAsset)Resources.Load(key)).text;
        T data = JsonMapper.ToObject<T>(json);
        saved[key] = JsonMapper.ToJson(data);
        return data;
    }

    private void Save(string key, object data)
    {
        string json = JsonMapper.ToJson(data);
        if (json != saved[key])
        {
            saved[key] = json;
            PlayerPrefs.SetString(key, json);
            PlayerPrefs.Save();
        }
    }
}
