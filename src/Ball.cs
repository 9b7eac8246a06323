/*
 * Controls the player ball. Reset returns it to a remembered checkpoint transform, offset and
 * velocity. The ball is held kinematic with gravity control off for resetDisabledTime, then
 * EnableAfterReset restores physics and the saved velocity. Each physics step caps speed and turns
 * a held press outside the powerup buttons and joystick into braking, which raises angular drag
 * and manages a brake sound and trail. Die logs analytics, may show an effect and deactivate the
 * ball, stops the level timer and calls Level.KillBall after a delay. Hide and Show toggle
 * renderers and physics without deactivating.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	private Transform checkpointTransform;
	private Vector3 checkpointOffset = Vector3.zero;
	private Vector3 checkpointVelocity = Vector3.zero;
	
	public BallSounder sounder;
	
	public bool fallingSoundPlayed = false;
	public AudioClip fallingSound;
	public float bounceVelocity = 3.5f;
	public float bounceInterval = 0.1f;
	public float fallLimit = -2;
	public float fallingTime = 10;
	public bool collided = false;
	public float velocityLimit = 8;
	public GameObject floorCrack;
	public GameObject deathEffect;
	public float brakeAngularDrag = 10;
	public float resetDisabledTime = 1;
	public GameObject resetEffect;
	public float brakeSoundMinVelocity;
	public bool alive = true;
	public static float DeadTimeScale
	{
		get { return 1.1111e-06f; }
	}
	public GameObject spikes;
	
	/// <summary>
	/// Drag in force before braking began, restored when braking ends.
	/// </summary>
	private float savedAngularDrag = 0.0f;
	public Transform brakeTrailParent;
	public TrailRenderer brakeTrailPrefab;
	/// <summary>
	/// Trail spawned when a brake sound starts; it is detached and forgotten when the sound stops.
	/// </summary>
	private TrailRenderer currentBrakeTrail;
	
	private Rigidbody myRigidbody;
	private Powerup[] powerups;
	public GameObject meshObject;
	
	public Joystick joystick;
	
	/// <summary>
	/// Public, so ChangingFace can read it to show the brake face.
	/// </summary>
	public bool _braking = false;
	/// <summary>
	/// Set once per brake, so OnCollisionStay starts the sound and trail at most once until braking
	/// ends.
	/// </summary>
	private bool brakingSounded = false;
	
	private Vector3 velocityAtHide;
	
	private void Start()
	{
		joystick = GameObject.Find("Single Joystick").GetComponent<Joystick>();
		myRigidbody = rigidbody;
		powerups = GetComponentsInChildren<Powerup>();
		sounder = GetComponentInChildren<BallSounder>();
		
		// save locaton of first checkpoiunt
		GameObject initpos = new GameObject("startPos");
		initpos.transform.position = transform.position;
		initpos.transform.rotation = transform.rotation;
		checkpointTransform = initpos.transform;
	}
	
	public void Reset()
	{		
		// turn time slowness back to normal
		Time.timeScale = 1;
		
		// The ball is reactivated before anything else because Die with a death effect deactivates
		// it.
		alive = true;
		
		// make ball and his children visible again, in case it was hidden
		gameObject.SetActiveRecursively(true);
		
		// Reset Powerups
		foreach (Powerup p in powerups)
		{
			p.Reset();
		}
		
		// change position back to checkpoint and zero velocity
		transform.position = checkpointTransform.position + checkpointOffset;
		transform.rotation = checkpointTransform.rotation;
		// Only spin is cleared here. Linear velocity is set to the checkpoint velocity later, in
		// EnableAfterReset.
		rigidbody.angularVelocity = Vector2.zero;
		
		// hide light and p h y s i c s
		Level.Current.gravityController.ballReleased = false;
		
	
		Level.Current.gravityController.Reset();
		
		fallingSoundPlayed = false;
		
		MainCamera.Singleton.BallReset();
		
		// A kinematic body and a disabled gravity controller hold the ball still at the checkpoint
		// until EnableAfterReset.
		rigidbody.isKinematic = true;
		Level.Current.gravityController.enabled = false;
		
		// Resyncs the tunnelling check's previous position, so the teleport is not read as a fast
		// move through walls.
		GetComponent<BallDontGoThrough>().Reset ();
		
		// play reset partice effect, higher under ball
		if (resetEffect)
		{
			// With a vertical extent of 0.5, the effect appears 0.5 units above the ball's
			// position.
			Instantiate(resetEffect, transform.position + collider.bounds.extents.y * Vector3.up, Quaternion.identity);
		}
		
		// re-enable physics after setting ball to new checkpoint
		Invoke("EnableAfterReset", resetDisabledTime);
	}
	
	/// <summary>
	/// Because the timer restarts here and not in Reset, the resetDisabledTime wait is not counted.
	/// </summary>
	private void EnableAfterReset()
	{
		rigidbody.isKinematic = false;
		Level.Current.gravityController.enabled = true;
		
		// resume timer when reset has been done
		Level.Current.timerStopped = false;

		// re-enable velocity
		rigidbody.velocity = checkpointVelocity;		
	}
	
	/// <summary>
	/// Before switching, the previous checkpoint gets its torch set blue and its colour set to
	/// white, but only if it has a renderer. The start-position object created in Start has no
	/// renderer, so it is skipped.
	/// </summary>
	public void SetCheckpoint(Transform checkPoint, Vector3 offset)
	{
		if (checkpointTransform && checkpointTransform.renderer)
		{
			if (checkpointTransform.GetComponent<Checkpoint>().torchComponent)
			{
				checkpointTransform.GetComponent<Checkpoint>().torchComponent.SetBlue();
			}
			checkpointTransform.renderer.material.color = Color.white;
		}
			
		checkpointTransform = checkPoint;
		checkpointOffset = offset;
	}
	
	public void SetCheckpointVelocity(Vector3 velocity)
	{
		checkpointVelocity = velocity;
	}
	
	/// <summary>
	/// Same point that Reset moves the ball to.
	/// </summary>
	public Vector3 GetCheckpointPosition()
	{
		return checkpointTransform.position + checkpointOffset;
	}

	private void FixedUpdate()
	{
		if (!myRigidbody.isKinematic)
		{
		// Speed is clamped only while simulated. A velocity of (6, 0, 8), magnitude 10, with limit
		// 8 becomes (4.8, 0, 6.4).
		if(myRigidbody.velocity.magnitude > velocityLimit) 
		{
			myRigidbody.velocity = myRigidbody.velocity.normalized * velocityLimit;
		}
		}
		
		Vector2 mousePosition = Input.mousePosition;
		// The mouse point is mapped into GUI space and flipped in y to match the top-left origin
		// of the buttons area. The joystick check takes the raw screen position.
		mousePosition = Game.Singleton.GUIMatrix.inverse.MultiplyPoint(mousePosition);
		mousePosition.y = Game.Singleton.guiResolution.y - mousePosition.y;
		
		bool brake = (
			Input.GetMouseButton(0) &&
			Level.Current.gravityController.enabled && 
			!PowerupSystem.Singleton.ButtonsArea.Contains(mousePosition) &&
			!joystick.GetJoystickArea(Input.mousePosition)
			);
		
		SetBraking(brake);
		
		if (currentBrakeTrail)
		{
			RaycastHit hit;
			// The ray reaches the collider's extents magnitude straight down, to find the surface
			// under the ball.
			bool ballHit = Physics.Raycast(transform.position, Vector3.down, out hit, collider.bounds.extents.magnitude);
			
			// stop sound if hit bouncer
			if (currentBrakeTrail)
			{
				// Sound and trail stop on any of these: speed below brakeSoundMinVelocity, sound
				// ended, nothing below, or an animated or rigidbody surface. The trail is
				// unparented so it stays in the world instead of following the ball. Clearing
				// brakingSounded lets OnCollisionStay start them again.
				if (myRigidbody.velocity.magnitude < brakeSoundMinVelocity || !audio.isPlaying ||
					!ballHit || AnimationOrRigidbodyInSelfOrParent(hit.collider.transform)
				)
				{
					if (audio.isPlaying) audio.Stop();
					currentBrakeTrail.transform.parent = null;
					currentBrakeTrail = null;
					brakingSounded = false;
				}
			}
		}
	}
	
	private void OnCollisionEnter(Collision col)
	{
		// A crack appears only on the first collision, because collided is not cleared in this
		// class, and never in level selection or calibration levels.
		if (!collided && !Level.Current.isLevelSelectionLevel && !Level.Current.isCalibrationLevel)
		{
			// Placed at the other object's origin, raised 0.01 units.
			Instantiate(floorCrack, col.transform.position + Vector3.up * 0.01f, col.transform.rotation);
		}
			
		collided = true;
	}
	
	/// <summary>
	/// timeOut delays the level's KillBall. With showDeathEffect the ball is deactivated and
	/// ballReleased cleared; otherwise ballReleased is set true and the ball stays visible.
	/// </summary>
	public void Die(float timeOut = 0, bool showDeathEffect = false)
	{
		sounder.audio.Stop();
		
		
		if (Game.Singleton.flurryEnabled)
		{
			AnalyticCounters.Singleton.deathsBeforeQuit++;
			FlurryAnalyticHandler.Singleton.LogEvent(
				"Deaths", new System.Collections.Generic.Dictionary<string, string>
				{
						{
							"level",
							Application.loadedLevelName
						},
						{
							"joystick enabled",
							(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) ?
							"true" : "false"
						}
				
				}, false
			);
		}
		
		
		if (showDeathEffect)
		{
			Instantiate(deathEffect, transform.position, transform.rotation);
			Level.Current.transform.GetComponent<GravityController>().ballReleased = false;	
			gameObject.SetActiveRecursively(false);
			Handheld.Vibrate();
		}
		else
		{
			Level.Current.transform.GetComponent<GravityController>().ballReleased = true;
		}
		
		Level.Current.StopTimer();
		
		alive = false;
		
		Invoke("KillBall", timeOut);
	}
	
	private void KillBall()
	{
		Level.Current.KillBall();
	}
	
	/// <summary>
	/// Acts only on a change of state, so the saved drag is taken once per brake and not
	/// overwritten by the braking value. For example, 0.05 is saved, 10 is applied, then 0.05 is
	/// restored.
	/// </summary>
	public void SetBraking(bool brake)
	{
		if (_braking != brake)
		{
			if (brake)
			{
				savedAngularDrag = rigidbody.angularDrag;
				rigidbody.angularDrag = brakeAngularDrag;
			}
			else
			{
				if (audio.isPlaying) audio.Stop();
				rigidbody.angularDrag = savedAngularDrag;
				brakingSounded = false;
			}
			_braking = brake;
		}
	}
	
	/// <summary>
	/// Starts the brake sound and trail only when moving faster than brakeSoundMinVelocity on a
	/// surface with no Animation or Rigidbody up its hierarchy. brakingSounded is set even when
	/// they do not start, so a slow brake stays silent until it is released.
	/// </summary>
	private void OnCollisionStay(Collision col)
	{
		if (_braking && !brakingSounded)
		{
			if (rigidbody.velocity.magnitude > brakeSoundMinVelocity && !AnimationOrRigidbodyInSelfOrParent(col.collider.transform))
			{
				audio.Play();
				
				currentBrakeTrail = Instantiate(brakeTrailPrefab, brakeTrailParent.position, brakeTrailParent.rotation) as TrailRenderer;
				currentBrakeTrail.transform.parent = brakeTrailParent;
			}
			
			brakingSounded = true;
		}
	}
	
	/// <summary>
	/// Walks from the given transform up to the root, returning true at the first level holding an
	/// Animation or Rigidbody.
	/// </summary>
	private static bool AnimationOrRigidbodyInSelfOrParent(Transform trans)
	{
		Transform ts = trans;
		do 
		{
			if (ts.GetComponent<Animation>() || ts.GetComponent<Rigidbody>()) return true;
			ts = ts.parent;
		} while (ts);
		
		return false;
	}
	
	bool hidden = false;
	bool wasKinematic = false;
	
	/// <summary>
	/// Records the kinematic flag for Show, then disables every renderer, inactive ones included,
	/// and the child projector, leaving the object active.
	/// </summary>
	public void Hide()
	{
		Debug.Log("Ball::Hide, rigidbody.isKinematic: " + rigidbody.isKinematic);
		
		hidden = true;
		wasKinematic = rigidbody.isKinematic;
		rigidbody.isKinematic = true;
		
		Renderer[] mrs = GetComponentsInChildren<Renderer>(true);
		
		foreach (Renderer mr in mrs)
		{
			mr.enabled = false;
		}
		
		Projector proj = GetComponentInChildren<Projector>();
		proj.enabled = false;
	}
	
	public void Show()
	{
		// Does nothing unless Hide ran first. The velocity restored is the checkpoint velocity.
		if (hidden)
		{
			Debug.Log("Ball::Show, rigidbody.isKinematic: " + rigidbody.isKinematic + ", wasKinematic: " + wasKinematic);
			
			rigidbody.isKinematic = wasKinematic;
			rigidbody.velocity = checkpointVelocity;
			
			Renderer[] mrs = GetComponentsInChildren<Renderer>(true);
			
			foreach (Renderer mr in mrs)
			{
				mr.enabled = true;
			}
			
			Projector proj = GetComponentInChildren<Projector>();
			proj.enabled = true;
			
			hidden = false;
		}
	}
}
