/*
 * Breaks when a player rigidbody, its own or its parent's, enters faster than
 * speedRequiredToBreak, or when a breaker-tagged collider enters. Breaking spawns breakEffect,
 * vibrates, plays sound, rescues RescuableFriendly children and sets the other child rigidbodies
 * free to fall.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour {
	public GameObject breakEffect;
	public float speedRequiredToBreak = 0.8f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider col) {
		Rigidbody otherRigidbody = null;
		if (col.transform.parent && col.transform.parent.tag == "Player") {
			otherRigidbody = col.transform.parent.rigidbody;
		}
		
		// A Player-tagged collider's own rigidbody takes precedence over its parent's.
		if(col.tag == "Player") {
			otherRigidbody = col.rigidbody;
		}
		
		// E.g. speed 1.0 against 0.8 breaks; exactly 0.8 does not.
		if ((otherRigidbody && otherRigidbody.velocity.magnitude > speedRequiredToBreak) || 
		col.transform.tag == "breaker") {
			Break();
		}
	}
	
	public void Break() {
		if (breakEffect) {
				Instantiate(breakEffect, transform.position, transform.rotation);
			}
			Handheld.Vibrate();
			
			if (audio) {
				audio.Play();
			}
			
			// Set children to dynamic mode
			Rigidbody[] rs = transform.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody r in rs) {
				if (r) {
					RescuableFriendly rf = r.GetComponent<RescuableFriendly>();
					if (rf) {
						rf.OnRescued();
					} else {
						r.isKinematic = false;
						r.useGravity = true;
						r.transform.parent = null;						
					}
				}
			}
			
			// Disable self
			collider.enabled = false;
	}
}
