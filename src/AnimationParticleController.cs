/*
 * Starts and stops a particle system through private methods that nothing in the class calls, so
 * they are reached by name, such as from animation events.
 */
using UnityEngine;


public class AnimationParticleController : MonoBehaviour {
	#pragma warning disable 114
	public ParticleSystem ps;
	

	private void StartEmission()
	{
		if (!ps.isPlaying)
		{
			// Clear removes leftover particles, so each start begins empty.
			ps.Clear();
			ps.Play();
		}
	}
	
	private void StopEmission()
	{
		if ( ps.isPlaying )
		{
			ps.Stop();
		}
	}
}
