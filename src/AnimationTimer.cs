/*
 * After an initial delay, replays the attached animation whenever it has stayed stopped for
 * interval seconds, and stops the audio once the animation has ended.
 */
using UnityEngine;


public class AnimationTimer : MonoBehaviour {
	
	public float interval;
	private float timer;
	
	public float startDelay;
	private float startTimer;
	
	void Start()
	{
		// timer starts full, so the first play happens on the first frame after the delay.
		timer = interval;
	}
	
	void Update () 
	{
		if (startTimer < startDelay)
		{
			startTimer += Time.deltaTime;
			return;
		}
		
		// timer only counts while the animation is stopped, so interval is the gap between runs,
		// not between starts.
		if (timer < interval && !animation.isPlaying) timer += Time.deltaTime;
		else if (!animation.isPlaying) 
		{
			animation.Play();
			timer = 0;
			// Only an object named exactly "pusher" plays its sound with the animation.
			if (audio && gameObject.name.Equals("pusher"))
			{
				audio.Play();
			}
		}
		
		if (audio && audio.isPlaying && !animation.isPlaying)
		{
			audio.Stop();
		}
	}
}
