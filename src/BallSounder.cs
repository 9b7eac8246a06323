/*
 * Makes the ball's rolling and impact sounds through two audio sources added at Awake. A trigger
 * tracks touching solid colliders: entering starts the looping rolling sound, staying sets its
 * pitch and volume from the parent's angular speed, and leaving the last one fades it and stops
 * the Ball's own audio. Every collisionSoundCheckInterval seconds, a large enough velocity change
 * plays a random impact clip with optional animation, effect and face change. Update fades the
 * rolling sound once no contact has been reported for 0.1 s.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SphereCollider))]
public class BallSounder : MonoBehaviour {
	public AudioClip rollingClip;
	public AudioClip[] collisionClip;
	public float soundStartingAngularSpeed = 10;
	public float angularVelocityToPitchRatio = 0.1f;
	
	public Animation collisionAnimation;
	public GameObject collisionEffect;
	
	private AudioSource rollingSound;
	private AudioSource collisionSound;
	private ChangingFace face;
	private Ball ball;
	
	public float collisionSoundTreshold = 2f;
	public float collisionSoundCheckInterval = 0.1f;
	public float collisionSoundMultiplier = 2.0f;
	
	public float rollingSoundScale = 0.8f; // lower number -> lower volume rolling sound
	public float rollingSoundFadeoutSpeed = 10;
	
	private Vector3 previousVelocity = new Vector3(0,0,0);
	
	/// <summary>
	/// Solid colliders currently inside the trigger. Destroyed entries are purged on each exit.
	/// </summary>
	List<Collider> touchingColliders = new List<Collider>();
	
	public bool allowCollisionEffect = true;
	
	void Awake()
	{
		face = transform.parent.GetComponentInChildren<ChangingFace>();
			
		rollingSound = gameObject.AddComponent<AudioSource>();
		rollingSound.clip = rollingClip;
		rollingSound.loop = true;
		rollingSound.playOnAwake = false;
		
		collisionSound = gameObject.AddComponent<AudioSource>();
		
		InvokeRepeating("CollisionSoundUpdate", collisionSoundCheckInterval, collisionSoundCheckInterval);
		ball = transform.parent.GetComponent<Ball>();
	}
	
	/// <summary>
	/// Compares against the velocity stored at the last check made while touching something, so a
	/// change during a contact-free gap is counted at the next touching check.
	/// </summary>
	void CollisionSoundUpdate()
	{
		if (touchingColliders.Count > 0 && gameObject.active && allowCollisionEffect)
		{			
			Vector3 deltaVelocity = transform.parent.rigidbody.velocity - previousVelocity;
			
			// Each axis is tested on its own, so a single check can play up to three clips.
			if (Mathf.Abs(deltaVelocity.x) > collisionSoundTreshold)
			{
				// Volume follows the change: a change of 3 with multiplier 2 gives 6, which the
				// audio source clamps to 1.
				collisionSound.volume = Mathf.Abs(deltaVelocity.x) * collisionSoundMultiplier;
				collisionSound.PlayOneShot(collisionClip[Random.Range(0, collisionClip.Length)]);
				if (collisionAnimation) collisionAnimation.Play();
				if (collisionEffect) Instantiate(collisionEffect, transform.position, Quaternion.identity);
				if (face) face.BallHasCollided();
			}
			// Only a drop in vertical velocity counts, and it must exceed 1.45 times the
			// threshold. With threshold 2 that means more than 2.9, for example from 1 to -2.
			if (-deltaVelocity.y > collisionSoundTreshold * 1.45f)
			{
				collisionSound.volume = Mathf.Abs(deltaVelocity.y) * collisionSoundMultiplier;
				collisionSound.PlayOneShot(collisionClip[Random.Range(0, collisionClip.Length)]);
				if (collisionAnimation) collisionAnimation.Play();
				if (collisionEffect) Instantiate(collisionEffect, transform.position, Quaternion.identity);
				if (face) face.BallHasCollided();
			}
			if (Mathf.Abs(deltaVelocity.z) > collisionSoundTreshold)
			{
				collisionSound.volume = Mathf.Abs(deltaVelocity.z) * collisionSoundMultiplier;
				collisionSound.PlayOneShot(collisionClip[Random.Range(0, collisionClip.Length)]);
				if (collisionAnimation) collisionAnimation.Play();
				if (collisionEffect) Instantiate(collisionEffect, transform.position, Quaternion.identity);
				if (face) face.BallHasCollided();
			}
			
			previousVelocity = transform.parent.rigidbody.velocity;
		}
	}
	
	float timeSinceTouch = 0;
	
	void Update()
	{
		timeSinceTouch += Time.deltaTime;
		// Below time scale 0.1 the rolling sound is muted outright.
		if (Time.timeScale < 0.1f)
		{
			rollingSound.volume = 0;
		}
		
		// OnTriggerStay resets timeSinceTouch. After 0.1 s without a stay call, volume moves
		// toward 0 at rollingSoundFadeoutSpeed per second.
		if (timeSinceTouch > 0.1f)
		{
			rollingSound.volume = Mathf.MoveTowards(rollingSound.volume, 0, rollingSoundFadeoutSpeed * Time.deltaTime);
		}
	}
	
	public float angularVelocity;
	
	///////////////////////////////
	/// new sound
	private void OnTriggerEnter(Collider otherCollider)
	{
		// Only solid colliders count as contact.
		if (!otherCollider.isTrigger)
		{
			touchingColliders.Add(otherCollider);
			if (gameObject.active && rollingSound && rollingSound.enabled && !rollingSound.isPlaying)
			{					
				rollingSound.Play();
			}
		}
	}
	
	private void OnTriggerStay()
	{
		// Angular speed 10 with ratio 0.1 gives pitch 1 and, with rollingSoundScale 0.8, a target
		// volume of 0.8.
		rollingSound.pitch = transform.parent.rigidbody.angularVelocity.magnitude * angularVelocityToPitchRatio;
		float targetVolume = transform.parent.rigidbody.angularVelocity.magnitude * angularVelocityToPitchRatio * rollingSoundScale;
		
		// Volume changes by at most rollingSoundFadeoutSpeed per second toward the target.
		rollingSound.volume = Mathf.MoveTowards(rollingSound.volume, targetVolume, rollingSoundFadeoutSpeed * Time.deltaTime);
		
		timeSinceTouch = 0;
	}

	private void OnTriggerExit(Collider otherCollider)
	{
		touchingColliders.Remove(otherCollider);
		
		// Also drops destroyed colliders and any that have become triggers, which would otherwise
		// keep the count above zero.
		touchingColliders.RemoveAll(IsNullOrTrig);
		if (touchingColliders.Count == 0)
		{
			// Only one fade step happens here; Update continues the fade afterwards.
			rollingSound.volume = Mathf.MoveTowards(rollingSound.volume, 0, rollingSoundFadeoutSpeed * Time.deltaTime);
			
			// Stops the brake sound, which the Ball plays through its own source.
			if (ball.audio.isPlaying) ball.audio.Stop();
		}
	}
	
	private void OnDisable()
	{
		// Clearing on disable keeps old contacts from counting when the object becomes active
		// again.
		touchingColliders.Clear();
		rollingSound.Stop();
	}
	
	private static bool IsNullOrTrig(Collider col)
	{
		return col == null || 
			col.isTrigger;
	}
}
