/*
 * Destroys its own game object when SelfDestruct is called.
 */
using UnityEngine;

public class AnimationSelfDestructHelper : MonoBehaviour {
	

	public void SelfDestruct()
	{
		Destroy(gameObject);
	}
}
