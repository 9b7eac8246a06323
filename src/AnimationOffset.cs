/*
 * Stops the attached animation, sets every state to a start time and speed, and plays it after a
 * delay. Each frame it pauses the object's audio at one exact time scale and restarts it
 * afterwards.
 */
using UnityEngine;

public class AnimationOffset : MonoBehaviour {
	public float startDelayInSeconds;
	public float offsetInSeconds;
	public float speed = 1.0f;
	
	private bool audioWasPlaying;
	
	void Start () {
		animation.Stop();
		
		foreach (AnimationState state in animation)
		{
			state.time = offsetInSeconds;
			state.speed = speed;
		}
		// StartAnimation runs once, startDelayInSeconds after Start.
		Invoke("StartAnimation", startDelayInSeconds);
	}
	
	void StartAnimation()
	{
		animation.Play();
	}
	
	void Update()
	{
		// Only the exact value 0.000001f pauses the sound. audioWasPlaying records that this
		// component paused it, so only a sound paused here is restarted.
		if (Time.timeScale == 0.000001f)
		{
			if (audio && audio.isPlaying)
			{
				audio.Pause();
				audioWasPlaying = true;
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
