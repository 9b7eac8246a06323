/*
 * Pressure button that plays its parent's animation forwards when the player touches it and
 * backwards to reset. Reaching the bottom sends OnTriggerDown to triggered, or if that is null to
 * each multiTriggered entry, marks the button pressed and shows event indicators; reaching the top
 * sends OnTriggerUp and clears pressed unless allowReset is off. A staysPressed button ignores the
 * player leaving and resets only through the resetAfterSeconds timer in Update.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public bool staysPressed;
	public float resetAfterSeconds;
	public AudioClip pressSound;
	
	private float resetTimer;
	private bool pressed = false;
	private Animation anim;
	
	[System.Serializable]
	public class MultiTriggered {
		public GameObject triggered;
		public bool showIndicator = true;
	}
	
	public bool showIndicator = true;
	public float indicatorShowingTime = 4;
	public bool allowReset = true;
	public bool playCountdown = true;
	public bool showArrow = true;
	
	
	public GameObject triggered;
	public MultiTriggered[] multiTriggered;
	
	
	void Start() {
		// The animation lives on the parent, so the button needs a parent.
		anim = transform.parent.gameObject.animation;
	}
	
	void Update() {
		// Self-reset applies only to staysPressed buttons with a positive delay.
		if (resetAfterSeconds > 0 && staysPressed && pressed) {
			resetTimer += Time.deltaTime;
			if (resetTimer > resetAfterSeconds) {
				PlayResetAnim();
				pressed = false;
				resetTimer = 0;
			}
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		if (collision.collider.transform.tag == "Player" || 
		(collision.collider.transform.parent && collision.collider.transform.parent.tag == "Player")) {
			// A new press is ignored while the single triggered object is animating.
			if (triggered == null || !triggered.gameObject.animation  || !triggered.gameObject.animation.isPlaying) {
				PlayPushAnim();
			}
		}
	}
	
	void OnCollisionExit(Collision collision) {
		if (collision.collider.transform.tag == "Player" || 
		(collision.collider.transform.parent && collision.collider.transform.parent.tag == "Player")) {
			if (!staysPressed) {
				PlayResetAnim();
			}
		}
	}
	
	void PlayPushAnim() {
		// The clip is not restarted mid-play, and a pressed button never replays the push.
		if (anim.isPlaying) {
			return;
		}
		
		foreach(AnimationState state in anim) {
			state.speed = Mathf.Abs(state.speed);
			if (!anim.isPlaying && !pressed) {
				// Positive speed plays forwards from just after the start.
				state.time = 0.00001f;
			}
		}
		
		if (!anim.isPlaying && !pressed) {
			anim.Play();
			audio.PlayOneShot(pressSound);
		}
	}
	
	void PlayResetAnim() {
		foreach(AnimationState state in anim) {
			// Negative speed plays the same clip backwards from just before its end.
			state.speed = -Mathf.Abs(state.speed);
			if (!anim.isPlaying) {
				state.time = state.length-0.00001f;
			}
		}
		
		if (!anim.isPlaying) {
			anim.Play();
			audio.PlayOneShot(pressSound);
		}
	}
	
	void OnAnimationReachedBottom()  {
		// Broadcast eventCube
		if (triggered != null) {
            triggered.SendMessage("OnTriggerDown", SendMessageOptions.DontRequireReceiver);
        } else if (multiTriggered.Length > 0) {
        	foreach (MultiTriggered t in multiTriggered) {
        		t.triggered.SendMessage("OnTriggerDown", SendMessageOptions.DontRequireReceiver);
        	}
        }
        
        pressed = true;
        
        float totalIndicatorShowingTime = 0;
        // E.g. resetAfterSeconds 5 and a 1-second clip give 6, so indicators show for max(4, 6) =
        // 6; with 0 they show for indicatorShowingTime.
        if (resetAfterSeconds != 0) {
        	totalIndicatorShowingTime = resetAfterSeconds + anim.clip.length;
        }
        
        if (triggered != null) {
	        if (showIndicator) {
	        	EventIndicatorSystem.Singleton.ShowIndicator(triggered.transform.position, 
	        	Mathf.Max(indicatorShowingTime, totalIndicatorShowingTime), 
	        	totalIndicatorShowingTime, allowReset, showArrow);
	        }
	    } else if (multiTriggered.Length > 0) {
	        	foreach (MultiTriggered t in multiTriggered) {
	        		if (t.showIndicator) {
	        			EventIndicatorSystem.Singleton.ShowIndicator(t.triggered.transform.position,
	        			Mathf.Max(indicatorShowingTime, totalIndicatorShowingTime), 
	        			totalIndicatorShowingTime, allowReset, showArrow);
	        		}
	        	}
	    }
    }
    
    void OnAnimationReachedTop() {
    	// Without allowReset the top event does nothing, so pressed stays set unless the Update
    	// timer clears it, and the button cannot push again.
    	if (!allowReset) {
    		return;
    	}
    
    	// Broadcast eventCube
		if (triggered != null) {
            triggered.SendMessage("OnTriggerUp", SendMessageOptions.DontRequireReceiver);
        } else if (multiTriggered.Length > 0) {
        	foreach (MultiTriggered t in multiTriggered) {
        		t.triggered.SendMessage("OnTriggerUp", SendMessageOptions.DontRequireReceiver);
        	}
        }
    	
    	pressed = false;
    	audio.loop = false;
    	audio.Stop();
    }
}
