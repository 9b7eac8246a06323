/*
 * Each frame turns this child toward the parent rigidbody's horizontal direction at up to
 * rotationSpeed degrees per second. It keeps its last heading while nearly still or while time is
 * frozen.
 */
using UnityEngine;

public class BallFace : MonoBehaviour {
	private Transform myTransform;
	public float rotationSpeed = 300;
	
	private Quaternion tempRotation = Quaternion.identity;
	
	private void Start()
	{
		myTransform = transform;
	}
	
	private void Update()
	{
		Vector3 rot = myTransform.parent.rigidbody.velocity.normalized;
		rot.y = 0;
		
		// The 0.01 check skips near-zero horizontal directions, which give LookRotation no
		// heading.
		if (Mathf.Abs(rot.x) + Mathf.Abs(rot.z) > 0.01f && Time.deltaTime != 0)
		{
			tempRotation = Quaternion.RotateTowards(tempRotation, Quaternion.LookRotation(rot), rotationSpeed * Time.deltaTime);
		}
		
		myTransform.rotation = tempRotation;		
	}
}
