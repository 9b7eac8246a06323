/*
 * Every physics step moves this scene-surviving object onto the ball, or onto the main camera when
 * no ball exists or the level intro is panning.
 */
using UnityEngine;

public class AudioListenerPositionHandler : MonoBehaviour {
	Transform myTransform;
	
	Ball ball;
	void Start() {
		DontDestroyOnLoad(this);
		myTransform = transform;
	}
	
	void FixedUpdate() {
		// Player
		ball = Game.Singleton.GetBall();
		if (ball == null || (Level.Current && Level.Current.state == Level.State.INTRO_PANNING)) {
			myTransform.position = Camera.main.transform.position;
		} else {
			myTransform.position = ball.transform.position;
		}
	}
}
