/*
 * Debris that sounds on hard hits from anything but other debris. It is destroyed with
 * destroyEffect by the player once unparented, or by any breaker, and then slows the hitter by 20
 * percent; it also removes itself below lowLimit.
 */
using UnityEngine;

public class BreakablePart : MonoBehaviour {
	public GameObject destroyEffect;
	public float lowLimit = -20;
	public float soundSpeed = 1.5f;
	
	private Rigidbody myRigidbody;
	
	void Start() {
		myRigidbody = rigidbody;
	}
	
	void OnCollisionEnter(Collision collision) {
		// Play collision sound
		if (audio && audio.enabled && !audio.isPlaying) {
			if (collision.relativeVelocity.magnitude >= soundSpeed &&
			collision.collider.GetComponent<BreakablePart>() == null) {
				audio.Play();
			}
		}
	
		// && binds before ||, so a breaker destroys it even while still parented.
		if (collision.transform.tag == "Player" && !transform.parent || collision.transform.tag == "breaker") {
			Instantiate(destroyEffect, transform.position, transform.rotation);
			// Destroy takes effect at frame end, so the slowdown below still runs.
			Destroy(gameObject);
			// A static breaker has no rigidbody to slow.
			if (collision.rigidbody && !collision.rigidbody.isKinematic) {
				collision.rigidbody.velocity = new Vector3(
				collision.rigidbody.velocity.x * 0.8f,
				collision.rigidbody.velocity.y * 0.8f,
				collision.rigidbody.velocity.z * 0.8f
				);
			}
		}
	}
	
	void Update() {
		if (myRigidbody.position.y < lowLimit) {
			Destroy(gameObject);
		}
	}
}
