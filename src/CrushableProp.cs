/*
 * Replaces itself with crushEffect once the player or a child of the player enters its trigger.
 */
using UnityEngine;

public class CrushableProp : MonoBehaviour {
	public GameObject crushEffect;
	
	void OnTriggerEnter(Collider col) {
		if (col.transform.tag == "Player" || 
		(col.transform.parent && col.transform.parent.tag == "Player")) {
			Instantiate(crushEffect, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
