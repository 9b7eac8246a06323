/*
 * Relays the clip's ButtonDown and ButtonUp events down this hierarchy as reached-bottom and
 * reached-top messages.
 */
using UnityEngine;

public class ButtonAnimEvents : MonoBehaviour {
	void ButtonDown() {
		BroadcastMessage("OnAnimationReachedBottom", SendMessageOptions.RequireReceiver);
	}
	
	void ButtonUp() {
		BroadcastMessage("OnAnimationReachedTop", SendMessageOptions.RequireReceiver);
	}
}
