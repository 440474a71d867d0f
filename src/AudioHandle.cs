using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a fighter's sounds, one AudioSource for each SoundIndex of its level's sound data.
/// </summary>
public class AudioHandle : MonoBehaviour
{
    private readonly Dictionary<SoundIndex, AudioSource> mSources = new Dictionary<SoundIndex, AudioSource>();

    public void InitAudio(SoundData[] soundData)
    {
        mSources.Clear();
        LoadAudio(soundData);
    }

    /// <summary>
    /// Takes the sounds of a new power level; a sound it does not name keeps its old clip.
    /// </summary>
    public void LoadAudio(SoundData[] soundData)
    {
        foreach (var sound in soundData)
        {
            if (!mSources.TryGetValue(sound.index, out var source))
            {
                source = gameObject.AddComponent<AudioSource>();
                mSources[sound.index] = source;
            }
            source.clip = sound.clip;
            source.loop = sound.loop;
            source.volume = sound.volume;
        }
    }

    public void PlaySound(SoundIndex index)
    {
        if (mSources.TryGetValue(index, out var source))
        {
            source.Play();
        }
    }

    public void PauseSound(SoundIndex index)
    {
        if (mSources.TryGetValue(index, out var source))
        {
            source.Pause();
        }
    }

    public void ResumeSound(SoundIndex index)
    {
        if (mSources.TryGetValue(index, out var source))
        {
            source.UnPause();
        }
    }
}
