/*
 * Follows the ball and turns toward pointedPoint, showing an arrow and, when time > 0 and
 * showTimer, a countdown timer model with sound. The creator sets the public fields after
 * instantiation; Start then hides what is not shown, zeroes alpha and starts a fade-in over
 * fadeTime. Update moves and aims the indicator each frame. It fades out and destroys its
 * GameObject once showingTimer is down to fadeTime, or once the ball gets within 2 units while the
 * timer is off.
 */
using UnityEngine;

public class EventIndicator : MonoBehaviour {
	
	public GameObject arrow;
	public Vector3 pointedPoint;
    float fadeTime = 0.5f;
    /// <summary>
    /// Seconds left to show; counted down in Update and checked against fadeTime.
    /// </summary>
    public float showingTimer = 0;
	public GameObject timer;
	public GameObject timerArrow;
	/// <summary>
	/// Length of the countdown in seconds; 0 means no timer.
	/// </summary>
	public float time = 0;
	public bool showArrow;
	public bool showTimer;
	public Button button;
	Color arrowColorFaded;
	Color arrowColorUnfaded;
	Color timerColorFaded;
	Color timerColorUnfaded;
	Color timerArrowColorFaded;
    Color timerArrowColorUnfaded;

    Vector3 timerEulers = new Vector3(0, 180, 0);
    public bool fadeIn = false;
    public bool fadeOut = false;
    float t = 0f;

	
	// Use this for initialization
	void Start () {
		timer.SetActiveRecursively(false);
		if (time > 0 && showTimer) {
			if(audio) {
				audio.Play();
			}
			timer.SetActiveRecursively(true);
			timerColorUnfaded = timer.renderer.material.color;
			// Faded copies keep the RGB values and set alpha to 0, so Color.Lerp only changes
			// transparency.
			timerColorFaded = new Color(timerColorUnfaded.r, timerColorUnfaded.g, timerColorUnfaded.b, 0);
			timer.renderer.material.color = timerColorFaded;
			
			timerArrowColorUnfaded = timerArrow.renderer.material.color;
			timerArrowColorFaded = new Color(timerArrowColorUnfaded.r, timerArrowColorUnfaded.g, timerArrowColorUnfaded.b, 0);
			timerArrow.renderer.material.color = timerArrowColorFaded;

			foreach (AnimationState state in timer.animation) { 
				// Dividing speed by time stretches each clip by a factor of time; a 1-second clip
				// with time 10 plays over 10 seconds.
				state.speed = state.speed/time;
			}
		}
		if (!showArrow) {
			arrow.active = false;
		}
		else {
			arrowColorUnfaded = arrow.renderer.material.color;
			arrowColorFaded = new Color(arrowColorUnfaded.r, arrowColorUnfaded.g, arrowColorUnfaded.b, 0);
			arrow.renderer.material.color = arrowColorFaded;
		}
		
		fadeIn = true;
	}
	
	// Update is called once per frame
	void Update () {
        // A fixed world rotation keeps the timer from turning with the LookAt applied to this
        // transform.
        timer.transform.eulerAngles = timerEulers;
		
		// Fade-in takes priority, so a fade-out requested early waits until the fade-in ends.
		if (fadeIn) {
            t += Time.deltaTime;
			if (showTimer) {
				timer.renderer.material.color = Color.Lerp(timerColorFaded, timerColorUnfaded, t / fadeTime);
				timerArrow.renderer.material.color = Color.Lerp(timerArrowColorFaded, timerArrowColorUnfaded, t / fadeTime);
			}
			if (showArrow) {
				arrow.renderer.material.color = Color.Lerp(arrowColorFaded, arrowColorUnfaded, t / fadeTime);
			}
            if (t >= fadeTime) {
                t = 0;
                fadeIn = false;
            }
        }
        else if (fadeOut) {
            t += Time.deltaTime;
			if (showTimer) {
				timer.renderer.material.color = Color.Lerp(timerColorUnfaded, timerColorFaded, t / fadeTime);
				timerArrow.renderer.material.color = Color.Lerp(timerArrowColorUnfaded, timerArrowColorFaded, t / fadeTime);
			}
			if (showArrow) {
				arrow.renderer.material.color = Color.Lerp(arrowColorUnfaded, arrowColorFaded, t / fadeTime);
			}
            if (t >= fadeTime) {
                t = 0;
                fadeOut = false;
                Destroy(gameObject);
            }
		}
        // The countdown stops at fadeTime, so the remaining fadeTime seconds are the fade-out;
        // with showingTime 15 and fadeTime 0.5 it starts fading out after about 14.5 seconds.
        if (showingTimer > fadeTime) {
            showingTimer -= Time.deltaTime;
            transform.position = Game.Singleton.GetBall().transform.position;
            transform.LookAt(pointedPoint, Vector3.up);
        } else {
            transform.position = Game.Singleton.GetBall().transform.position;
            transform.LookAt(pointedPoint, Vector3.up);
            fadeOut = true;
        }
        
        if (!timer.active && Vector3.Distance(transform.position, pointedPoint) < 2f) {
			fadeOut = true;
		}

        // A time scale below 0.5 stops the sound; the timer's sound starts again once the time
        // scale is back up.
        if (Time.timeScale < 0.5f) {
            if (audio) {
                audio.Stop();
            }
        }
		else if (time > 0 && showTimer && audio && audio.enabled && !audio.isPlaying) {
			audio.Play();
		}
    }
}
