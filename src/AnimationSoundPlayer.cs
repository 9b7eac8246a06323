/*
 * Plays, stops and swaps clips on the object's own audio source and on every listed external
 * source. This is done through private methods taking at most one int, so they are reached by
 * name, such as from animation events. PingPongAudio chooses play or stop from the sign of the
 * animation speed. Update pauses and resumes the own source around one exact time scale.
 */
using UnityEngine;

public class AnimationSoundPlayer : MonoBehaviour {
	public AudioClip[] clips;			// clips to do different things
	private bool audioWasPlaying;
	public AudioSource[] externalSources;

	private void PlaySound()
	{
		if (audio) audio.Play();
		if (externalSources.Length > 0)
		{
			foreach (AudioSource source in externalSources)
			{
				source.Play();
			}
		}
	}
	
	private void StopSound() 
	{
		if (audio) audio.Stop();
		if (externalSources.Length > 0)
		{
			foreach (AudioSource source in externalSources)
			{
				source.Stop();
			}
		}		
	}
	
	// Play a source with a different clip (one shot)
	private void PlayClip(int n)
	{
		// Indices outside 0..clips.Length-1 are ignored, so PlayClip(-1) or PlayClip(clips.Length)
		// plays nothing.
		if (n >= 0 && n < clips.Length)
		{			
			if (audio) audio.PlayOneShot(clips[n]);
			if (externalSources.Length > 0)
			{
				foreach (AudioSource source in externalSources)
				{
					source.PlayOneShot(clips[n]);
				}
			}				
		}
	}
	
	// Play a source with a different clip (play / stop)
	private void PlaySoundWithClip(int n)
	{
		if (n >= 0 && n < clips.Length)
		{
			if (audio) 
			{				
				// The source's clip is replaced, so later PlaySound calls play this clip too.
				audio.clip = clips[n];				
				audio.Play();
			}
			if (externalSources.Length > 0)
			{
				foreach (AudioSource source in externalSources)
				{
					source.clip = clips[n];
					source.Play();					
				}
			}				
		}	
	}

	/// <summary>
	/// speed ends as the last state's speed times i. For example, speed 1 with i = -1 gives -1 and
	/// stops the sound, and with no states speed stays 0 and also stops it.
	/// </summary>
	private void PingPongAudio(int i)
	{
		float speed = 0.0f;
		foreach (AnimationState state in animation)
		{
			speed = state.speed * i;
		}
		
		if (speed > 0) 
		{
			PlaySound();
		}
		else
		{
			StopSound();
		}
	}
	
	void Update()
	{
		// Without its own source the pause handling is skipped entirely, and external sources are
		// never paused here.
		if (audio == null)
			return;

		if (Time.timeScale == 0.000001f)
		{
			if (audio && audio.isPlaying)
			{
				audioWasPlaying = true;
				audio.Pause();
			}
		}
		else
		{
			if (audio && !audio.isPlaying && audioWasPlaying)
			{
				audioWasPlaying = false;
				audio.Play();
			}		
		}		
	}
}
