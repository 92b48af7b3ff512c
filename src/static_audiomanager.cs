using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips loaded from Resources by path, each on its own AudioSource under this object. A clip
/// that does not load is left out, and playing it does nothing.
/// </summary>
public class static_audiomanager : MonoBehaviour
{
    private static static_audiomanager _instance;

    public static static_audiomanager getInstance
    {
        get
        {
            // Made on first use and kept across scenes.
            if (_instance == null)
            {
                _instance = new GameObject("static_audiomanager").AddComponent<static_audiomanager>();
            }
            return _instance;
        }
    }

    private Dictionary<string, AudioSource> clips = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioClipType> clipTypes = new Dictionary<string, AudioClipType>();
    // Volume per AudioClipType, also given to clips loaded later.
    private float[] volumes;

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        // The volumes last saved by the settings; full when never set.
        volumes = new[] { PlayerPrefs.GetFloat("BGM", 1f), PlayerPrefs.GetFloat("SFX", 1f) };
    }

    public void LoadAudioClips(string[] paths, AudioClipType type)
    {
        foreach (string path in paths)
        {
            AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (clip == null || clips.ContainsKey(path))
            {
                continue;
            }
            GameObject go = new GameObject(path);
            go.transform.SetParent(transform);
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volumes[(int)type];
            clips.Add(path, source);
            clipTypes.Add(path, type);
        }
    }

    public AudioSource GetAudioSourceFromClipsDictionary(string path)
    {
        AudioSource source;
        clips.TryGetValue(path, out source);
        return source;
    }

    /// <summary>
    /// is3D plays the clip at the target's position; loop repeats it until stopped.
    /// </summary>
    public void PlaySound(string path, Transform target, bool is3D = false, bool loop = false)
    {
        AudioSource source = GetAudioSourceFromClipsDictionary(path);
        if (source == null)
        {
            return;
        }
        if (is3D)
        {
            source.transform.position = target.position;
        }
        source.loop = loop;
        source.Play();
    }

    public void PlayMusic(string path, bool loop)
    {
        PlaySound(path, null, false, loop);
    }

    public void SetVolume(float volume, AudioClipType type)
    {
        volumes[(int)type] = volume;
        foreach (var item in clips)
        {
            if (clipTypes[item.Key] == type)
            {
                item.Value.volume = volume;
            }
        }
    }

    // Stops the sound effects; music goes on.
    public void StopClips()
    {
        Stop(AudioClipType.SFX);
    }

    public void stop_bgm_instant()
    {
        Stop(AudioClipType.BGM);
    }

    private void Stop(AudioClipType type)
    {
        foreach (var item in clips)
        {
            if (clipTypes[item.Key] == type)
            {
                item.Value.Stop();
            }
        }
    }

    /// <summary>
    /// Removes every loaded clip and its source.
    /// </summary>
    public void ClearCache()
    {
        foreach (AudioSource source in clips.Values)
        {
            Destroy(source.gameObject);
        }
        clips.Clear();
        clipTypes.Clear();
    }
}
