using UnityEngine;

/// <summary>
/// Picks clip paths for the audio manager.
/// </summary>
public static class AudioBank
{
    /// <summary>
    /// One of the given clips at random.
    /// </summary>
    public static string SHUFFLEAUDIO(params string[] clips)
    {
        return clips[Random.Range(0, clips.Length)];
    }
}
