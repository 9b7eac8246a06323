/*
 * When a Player-tagged collider enters, sends OnTriggerDown through the hierarchy of every listed
 * target, or of target when the list is empty; oneShot limits this to the first entry.
 */
using UnityEngine;

public class AreaTrigger : MonoBehaviour {
	
	public bool oneShot = true;
	public Transform target;
	public Transform[] targets;
	private bool triggered = false;
	
	void OnTriggerEnter (Collider col) {
		if (col.transform.tag == "Player") {
			
			if (!oneShot || (oneShot && !triggered)) {
				if (targets.Length == 0) {
					target.BroadcastMessage("OnTriggerDown", 
					SendMessageOptions.DontRequireReceiver);
					triggered = true;	
				} else {
					foreach(Transform t in targets) {
						t.BroadcastMessage("OnTriggerDown", SendMessageOptions.DontRequireReceiver);
					}
					triggered = true;
				}
			}
		}
	}
}
