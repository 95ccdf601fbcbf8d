using UnityEngine;

/// <summary>
/// AudioManager's cache entry: a loaded clip with its volume and, for effects, the source it plays on
/// (1 = sfxSource, 2 = sfxSource2).
/// </summary>
public class Audio
{
    public AudioClip clip;
    public float volume;
    public int priority;
}
