/*
 * Keeps a static list of every live Bouncer, filled in Awake and emptied in OnDestroy, so
 * BounceAll can make all of them jump at once. Each one jumps only if it is not kinematic and a
 * downward ray finds ground within half its height plus 0.3. BounceAll returns whether the Bouncer
 * on the ball itself jumped.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(SphereCollider))]
public class Bouncer : MonoBehaviour {
	public AudioClip[] bounceSounds;
	
	private static List<Bouncer> _allBouncers = new List<Bouncer>();
	
	void Awake()
	{
		_allBouncers.Add(this);	
	}
	
	void OnDestroy()
	{
		_allBouncers.Remove(this);	
	}
	
	public static bool BounceAll()
	{
		bool first = false;
		foreach (Bouncer b in _allBouncers)
		{
			// Once the ball's own bouncer has jumped, later entries skip this comparison.
			if (!first && b == Game.Singleton.GetBall().GetComponent<Bouncer>())
			{
				first = b.Bounce(); 
			}
			else
			{
				b.Bounce();	
			}
		}
		
		return first;
	}
	
	private bool Bounce()
	{
		if (!rigidbody.isKinematic)
		{
			if(Physics.Raycast(transform.position, Vector3.down, (collider.bounds.size.y/2)+0.3f))
			{
				// Vertical speed is cleared before the impulse, so every jump leaves at the same
				// upward speed: a ball falling at -2 with bounceVelocity 3.5 leaves at +3.5.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0.0f, rigidbody.velocity.z);
				rigidbody.AddForce(Vector3.up * Game.Singleton.GetBall().bounceVelocity, ForceMode.VelocityChange);
				if (transform.root.animation) transform.root.animation.Play("balljump");
				if (audio && bounceSounds.Length > 0) audio.PlayOneShot(bounceSounds[Random.Range(0,bounceSounds.Length)]);
				return true;
			}
		}
		return false;
	}
}
