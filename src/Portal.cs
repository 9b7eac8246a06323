/*
 * A level gate that moves the ball between scenes. Start finds the Level, and when the previous
 * level is this portal's destination, it hides and freezes the ball here and releases it through
 * EnableBallAfterEnter. A ball entering the trigger from behind switches its mesh to a transparent
 * shader and fades it with depth. Leaving out the front calls BallGoneThrough, which freezes and
 * hides the ball and starts levelChangeTimer, while any other exit restores the material. Update
 * then fades the audio and, once the delay passes and the portal particles are gone, PortalEntered
 * loads the destination or reports the exit reached.
 */
using UnityEngine;

public class Portal : MonoBehaviour {
	public string changesToLevel = string.Empty;
	public GameObject twirl;
	public ParticleSystem gateBurstEffect;
	public Collider passTrigger;
	public float levelChangeDelay = 1f;
	public float ballExitSpeed = 4;
	public Level level;
	public int loadingGuidancePictureIndex = -1;
	public bool exitOpenAtStart = true;
	private float savedAlpha;
	public ParticleEmitter portalEffect;
	/// <summary>
	/// Signed distance of the ball along forward at entry; negative means behind the portal.
	/// </summary>
	float enterProjection;
	private Transform entered;
	
	private Shader savedShader;
	
	/// <summary>
	/// -1 means no level change is pending.
	/// </summary>
	private float levelChangeTimer = -1;
	private float originalSoundVolume = 1;
	
	private AudioSource levelAudio;
	private GameObject joystick;
	
	void Start() {
		level = GameObject.Find("Level").GetComponent<Level>();
		joystick = GameObject.Find("Single Joystick");
		
		levelAudio = level.audio;
		
		Ball b = Game.Singleton.GetBall();

		if (changesToLevel != string.Empty && changesToLevel == Game.Singleton.PreviousLevelName) {
			b.transform.position = transform.position;

			b.SetCheckpoint(transform, Vector3.zero);
			b.SetCheckpointVelocity(-transform.forward * ballExitSpeed);
			// Kinematic with gravity control off, so the hidden ball stays put until released.
			b.rigidbody.isKinematic = true;
			Level.Current.gravityController.enabled = false;
			
			if (b.resetEffect) {
				// Spawns the effect half the ball's height above its centre.
				Instantiate(b.resetEffect, 
				b.transform.position + b.collider.bounds.extents.y * Vector3.up,
				Quaternion.identity);
			}
			Renderer[] rs = b.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				r.enabled = false;
			}
			
			Invoke("EnableBallAfterEnter", b.resetDisabledTime);
		}
		
		
		if(!exitOpenAtStart && !Level.Current.isLevelSelectionLevel) {
			twirl.SetActiveRecursively(false);
			passTrigger.enabled = false;
		}
		
		
		// The first portal claims enterGate, but the portal back to the previous level overrides
		// it.
		if (!level.enterGate || (changesToLevel != string.Empty && changesToLevel == Game.Singleton.PreviousLevelName)) {
			level.enterGate = transform;
		}
		
	}
	
	private void EnableBallAfterEnter() {
		Ball b = Game.Singleton.GetBall();
		b.rigidbody.isKinematic = false;
			// Gravity control is not restored when witchLevelSelector is set.
			if (!Level.Current.witchLevelSelector)
				Level.Current.gravityController.enabled = true;
			b.rigidbody.velocity = -transform.forward * ballExitSpeed;
			Renderer[] rs = b.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				r.enabled = true;
			}
	}
	

	
	// Once this portal gets opened
	private void OnTriggerDown() {
		// Opening happens only once, while the twirl is still inactive.
		if (!twirl.active) {
			twirl.SetActiveRecursively(true);
			passTrigger.enabled = true;
            transform.parent.GetComponentInChildren<Animation>().Play("gateroll");
            gateBurstEffect.Play();
		}
	}
	
	private void PortalEntered() {
		joystick.GetComponent<GUITexture>().enabled = false;	
		if (changesToLevel != string.Empty) {
			// The previous level is recorded only when leaving the level selection.
			if (Level.Current.isLevelSelectionLevel)
				Game.Singleton.PreviousLevelName = Application.loadedLevelName;
			
			Screen.lockCursor = false;

			// Disable the current level's functionality
			level.enabled = false;
			
			// Enable the loading screen
			LoadingScreen.Singleton.originalAudioVolume = originalSoundVolume;
			LoadingScreen.Singleton.enabled = true;
			
			// Load next level
			LoadingScreen.LoadLevel(changesToLevel);
		} else {
			level.ExitReached();

		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			// E.g. a ball 0.6 behind the centre gives -0.6, so the entry counts; an entry from the
			// front is ignored.
			enterProjection = Vector3.Dot(other.transform.position - transform.position, transform.forward);
			if (enterProjection < 0) {
				entered = other.transform.GetComponent<Ball>().meshObject.transform;
				print(entered);
				if (entered.renderer.material.HasProperty("_Color"))
					savedAlpha = entered.renderer.material.color.a;
				else
					savedAlpha = 1;
				savedShader = entered.renderer.material.shader;
				// The transparent shader makes the alpha set in OnTriggerStay visible.
				entered.renderer.material.shader = Shader.Find("Transparent/Specular");
				portalEffect.transform.position = entered.position;
				portalEffect.emit = true;
				other.transform.GetComponentInChildren<BallSounder>().allowCollisionEffect = false;
			}
		}
	}
	
	void OnTriggerStay(Collider other) {
		if (entered && other.transform == entered.root) {
			portalEffect.transform.position = entered.root.position;
			float curProjection = Vector3.Dot(entered.root.position - transform.position, transform.forward);
			
			// Alpha falls with depth: for a ball 1 wide, projection -0.5 gives 1, 0 gives 0.5 and
			// 0.5 gives 0.
			float alpha = 1f - (curProjection + entered.root.collider.bounds.size.x / 2f) 
			/ entered.root.collider.bounds.size.x;
			entered.renderer.material.color = 
			new Color(entered.renderer.material.color.r,
					entered.renderer.material.color.g,
					entered.renderer.material.color.b,
					alpha);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Player" && entered) {
			float curProjection = Vector3.Dot(entered.root.position - transform.position, transform.forward);
			// Only a back-to-front pass counts; any other exit restores the saved alpha and
			// shader.
			if (curProjection > 0 && enterProjection <= 0) {
				BallGoneThrough();
			} else {
				portalEffect.emit = false;
				other.transform.GetComponentInChildren<BallSounder>().allowCollisionEffect = true;
				if (entered.renderer.material.HasProperty("_Color"))
					entered.renderer.material.color = 
				new Color(entered.renderer.material.color.r,
						entered.renderer.material.color.g,
						entered.renderer.material.color.b,
						savedAlpha);
				entered.renderer.material.shader = savedShader;
			}
			
			// Clearing entered lets the next entry start fresh.
			entered = null;
		}
	}
	
	private void BallGoneThrough() {
		levelChangeTimer = 0;
		// When the ball goes through, it has to stop there
		entered.root.rigidbody.isKinematic = true;
		level.StopTimer();
		if (audio) {
			audio.Play();
		}
		// Saved so the fade in Update and the loading screen scale from the real volume.
		originalSoundVolume = AudioListener.volume;
		
		// Disable all the renderers belonging to the ball, because othewise they'd "peek"
		// through the wall
		Renderer[] renderers = entered.root.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			r.enabled = false;	
		}
		
		Projector[] projectors = entered.root.GetComponentsInChildren<Projector>();
		foreach (Projector p in projectors) {
			p.enabled = false;
		}
		
		// And set entered to null so that Level can't get closed, even if player moves joystick back
		entered = null;
	}
	
	public void BallTriedToSlipThrough(Vector3 lastBallPosition) {
		// Forces the passed-through path for the ball regardless of where it entered.
		entered = Game.Singleton.GetBall().meshObject.transform;
		portalEffect.transform.position = entered.root.position;
		portalEffect.emit = true;
		BallGoneThrough();
	}
	
	void Update() {
		if (levelChangeTimer >= 0) {
			// E.g. delay 1, timer 0.25 and volume 1 fade the listener volume to 0.75.
			levelChangeTimer += Time.deltaTime;
			
			// Tune the music and sound down nicely
			if (levelAudio && changesToLevel != string.Empty && levelChangeTimer <= levelChangeDelay)
				AudioListener.volume = originalSoundVolume * (1 - levelChangeTimer / levelChangeDelay);
			
			if (levelChangeTimer >= levelChangeDelay) {
				portalEffect.emit = false;
				// The load waits until emission is off and the last portal particles have died.
				if (portalEffect.particleCount == 0) {
					PortalEntered();
				}
			}
		}
	}
}
