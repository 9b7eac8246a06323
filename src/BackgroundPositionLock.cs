/*
 * Resets this object to the world origin after each frame's updates.
 */
using UnityEngine;

public class BackgroundPositionLock : MonoBehaviour {
	Transform myTransform;
	void Start() {
		myTransform = transform;	
	}
	
	void LateUpdate() {
		myTransform.position = new Vector3(0, 0, 0);
	}
}
