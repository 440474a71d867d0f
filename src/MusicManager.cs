/*
 * MusicIndex lists the tracks, with Count last. Music pairs a clip with its volume and pitch.
 * SetSource must come before Play or Stop, and it sets the source to loop.
 */
using UnityEngine;

public enum MusicIndex
{
	MenuBGM,
	BoostMusic,
	PreFightMusic,
	RoundFightMusic,
	RoundEndSFX,
	KOSFX,
	Count
}

[System.Serializable]
public class Music
{
	public MusicIndex musicIndex;
	public AudioClip clip;
	[Range(0f, 1f)]
	public float volume = 1;
	[Range(0.5f, 1.5f)]
	public float pitch = 1f;

	AudioSource source;
	public void SetSource(AudioSource _source)
	{
		source = _source;
		source.clip = clip;
		_source.loop = true;
	}
	public void Play()
	{
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}
	public void Stop()
	{
		source.Stop();
	}
}
