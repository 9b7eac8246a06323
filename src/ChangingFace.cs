/*
 * Picks the face texture every frame by priority: falling faster than fallVelocity, then total
 * speed of at least speedVelocity, then a recent collision reported through BallHasCollided, then
 * braking, else the starting texture.
 */
using UnityEngine;

public class ChangingFace : MonoBehaviour {
	public Texture collisionTexture;
	public Texture fallTexture;
	public Texture speedTexture;
	public Texture brakeTexture;
	
	public float fallVelocity = 2;
	public float speedVelocity = 3;
	
	public float collisionFaceTime = 1;
	private bool showCollisionFace = false;
	
	private Texture normalTexture;
	private Ball ball;
	
	public void BallHasCollided()
	{
		showCollisionFace = true;
		// Each collision schedules its own reset, so an earlier one can end the face before
		// collisionFaceTime has passed since the latest hit.
		Invoke("StopShowingCollisionFace", collisionFaceTime);
	}
	
	private void StopShowingCollisionFace()
	{
		showCollisionFace = false;
	}
	
	private void Start()
	{
		normalTexture = renderer.material.mainTexture;
		// Uses its own copy of the material, so texture swaps affect only this renderer.
		renderer.material = new Material(renderer.material);
	}
	
	private void Update()
	{
		ball = Game.Singleton.GetBall();
		
		// Velocity (0, -2.5, 2) has magnitude 3.2, above the default speedVelocity of 3, but the
		// fall face wins because it is tested first.
		if (ball.rigidbody.velocity.y <= -fallVelocity)
		{
			renderer.material.mainTexture = fallTexture;
		}
		else if (ball.rigidbody.velocity.magnitude >= speedVelocity)
		{
			renderer.material.mainTexture = speedTexture;
		}
		else if (showCollisionFace)
		{
			renderer.material.mainTexture = collisionTexture;
		}
		else if (Game.Singleton.GetBall()._braking)
		{
			renderer.material.mainTexture = brakeTexture;
		}
		else
		{
			renderer.material.mainTexture = normalTexture;
		}
	}
}
