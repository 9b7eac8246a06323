/*
 * A rigidbody hitting the tile while its animation is idle gets addedForce every physics step for
 * about forceTime seconds, along with the tile's animation and sound.
 */
using UnityEngine;

public class BouncerTile : MonoBehaviour {
	Rigidbody collidedRigidbody;
	
	public Vector3 addedForce = Vector3.up * 2000;
	public float forceTime = 0.1f;
	
	private float forceTimer = -1;
	
	void OnCollisionEnter(Collision collis) {
		if (collis.rigidbody) {
			if (!animation || !animation.isPlaying) {
				collidedRigidbody = collis.rigidbody;
				forceTimer = 0;
				if (animation) {
					animation.Play();
				}
				if (audio) {
					audio.Play();	
				}
			}
		}
	}
	
	void FixedUpdate() {
		// A timer of -1 means idle; losing the body also ends the push.
		if (forceTimer > forceTime || !collidedRigidbody) {
			forceTimer = -1;	
		}
		if (forceTimer >= 0) {		
			collidedRigidbody.AddForce(addedForce);
			forceTimer += Time.deltaTime;
		}
	}
}
