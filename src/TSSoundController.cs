/*
 * Plays audio through two sources: music, whose clip, volume, pitch and loop are replaced on every
 * PlayMusic, and effects, played one-shot so several can overlap. Other scripts reach it through
 * instance, set in Awake.
 */
using UnityEngine;

public class TSSoundController : MonoBehaviour
{
	public static TSSoundController instance;

	public AudioSource musicSource;
	public AudioSource fxSource;

	void Awake ()
	{
		instance = this;
	}

	public void PlayMusic (AudioClip clip, float volume, float pitch, bool loop)
	{
		musicSource.clip = clip;
		musicSource.volume = volume;
		musicSource.pitch = pitch;
		musicSource.loop = loop;
		musicSource.Play();
	}

	/// <summary>
	/// Stops the music; clearClip also takes the clip off the source.
	/// </summary>
	public void StopMusic (bool clearClip)
	{
		musicSource.Stop();
		if (clearClip)
			musicSource.clip = null;
	}

	public void Play (AudioClip clip, float volume)
	{
		fxSource.PlayOneShot(clip, volume);
	}
}
