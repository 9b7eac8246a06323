/*
 * Checks the ball's behaviour in play: capped speed, braking, cracks, falling and respawning,
 * checkpoints, bouncing, rolling and impact sounds, the face texture and fast movement past walls.
 * The base constructor resets the Host and starts the first scene, then this class's constructor
 * moves into the playable level, so every test begins with a new ball there. Tests drive input,
 * contacts and frames as text commands through Run and then read components that Get finds by
 * object name. Some tests also call Ball methods directly.
 */
using UnityEngine;
using Xunit;

public class BallTests : GameTest {
	public BallTests() {
		// Runs after the GameTest constructor, so Host.Reset and Scenes.Start have already run.
		// Pressing Space and then clicking playButton loads level1, the level the tests below name
		// in their analytics and completion checks.
		ToPlayLevel();
	}

	static Ball Ball {
		// Looked up again on every access instead of being cached, because loading a scene (as
		// FloorCracksAtTheFirstContactOnly does) replaces the object called "Ball".
		get { return Get<Ball>("Ball"); }
	}

	[Fact]
	public void SpeedIsCappedAndBrakingNeedsAFreeSpot() {
		Run("push Ball 6 0 8");
		// A push of (6, 0, 8) has speed 10. The velocity read back is (4.8, 0, 6.4): the same
		// direction scaled by 0.8, giving speed 8. This shows the cap shortens the vector and
		// keeps its direction.
		Assert.Equal(new Vector3(4.8f, 0, 6.4f), Ball.rigidbody.velocity);
		// Pressing at (500, 400) while the ball touches the floor starts braking: angular drag
		// rises to 10, the ball's sound plays and one trail object appears under TrailParent.
		// Releasing puts the drag back to 0.05.
		Run("mouse 500 400", "contact stay Ball Floor");
		Assert.Equal(10f, Ball.rigidbody.angularDrag);
		Assert.True(Ball.audio.isPlaying);
		Assert.Equal(1, Program.Find("TrailParent").transform.childCount);
		Run("mouse up");
		Assert.False(Ball.audio.isPlaying);
		Assert.Equal(0.05f, Ball.rigidbody.angularDrag);
		// A press at (900, 100), and later one at (100, 100) in joystick mode, must not start
		// braking. The "frame" after the mode change lets the new mode take effect before the
		// press.
		Run("mouse 900 100");
		Assert.False(Ball._braking);
		Run("mouse up", "set Main.Game.CurrentPlayer.cameraMode VirtualJoystickControl", "frame", "mouse 100 100");
		Assert.False(Ball._braking);
	}

	[Fact]
	public void FloorCracksAtTheFirstContactOnly() {
		// The second enter on the same floor adds no crack, so only the first contact counts.
		// After loading levelselection or calibration, a contact makes no crack at all.
		Run("contact enter Ball Floor", "contact enter Ball Floor");
		Assert.Equal(1, CountObjects("Crack(Clone)"));
		Load("levelselection");
		Run("contact enter Ball Floor");
		Assert.Equal(0, CountObjects("Crack(Clone)"));
		Load("calibration");
		Run("contact enter Ball Floor");
		Assert.Equal(0, CountObjects("Crack(Clone)"));
	}

	[Fact]
	public void FallingBallDiesAndComesBackAtItsCheckpoint() {
		// The ball touches Checkpoint1 and settles for 5 frames at y 0.5. Raising fallLimit to 1
		// puts the ball below the limit, so the next frame kills it and a one-shot "falling" sound
		// plays.
		Run("contact enter Ball Checkpoint1", "move Ball 3 0.5 3", "frame 5", "set Ball.Ball.fallLimit 1", "frame");
		Assert.Contains(Host.FindAll("One shot audio"), go => go.audio.clip.name == "falling");
		Assert.False(Ball.alive);
		// The limit is lowered to -2 before the next frame so the respawned ball is not killed
		// again. The ball comes back at the checkpoint's (0, 1.5, 10), kinematic and with the
		// level timer stopped, and both are released 55 frames later.
		Run("set Ball.Ball.fallLimit -2", "frame");
		Assert.Equal(new Vector3(0, 1.5f, 10), Ball.transform.position);
		Assert.True(Ball.rigidbody.isKinematic);
		Assert.True(Level.Current.timerStopped);
		Run("frame 55");
		Assert.False(Ball.rigidbody.isKinematic);
		Assert.False(Level.Current.timerStopped);
	}

	[Fact]
	public void DeathWithEffectHidesTheBallUntilItIsReset() {
		// With analytics on, Die(0.5f, true) hides the whole ball, requests a vibration, logs a
		// Deaths event and counts one death. After 30 frames the ball and its Mesh child are
		// active again.
		Run("set Main.Game.flurryEnabled true");
		Ball.Die(0.5f, true);
		Assert.False(Ball.gameObject.active);
		Assert.True(Said("Handheld.Vibrate"));
		Assert.True(Said("Flurry event: Deaths {level: level1, joystick enabled: false}"));
		Assert.Equal(1, AnalyticCounters.Singleton.deathsBeforeQuit);
		Run("frame 30");
		Assert.True(Ball.gameObject.active);
		Assert.True(Program.Find("Mesh").active);
	}

	[Fact]
	public void HideAndShowKeepTheBallsState() {
		// Hide turns off the mesh renderer and shadow projector and makes the body kinematic. Show
		// turns them back on.
		Ball.Hide();
		Assert.False(Get<Renderer>("Mesh").enabled);
		Assert.False(Get<Projector>("Shadow").enabled);
		Assert.True(Ball.rigidbody.isKinematic);
		Ball.Show();
		Assert.True(Get<Renderer>("Mesh").enabled);
		Assert.False(Ball.rigidbody.isKinematic);
	}

	[Fact]
	public void CheckpointsLightTheirTorchAndTurnTheLastOneBack() {
		// The first checkpoint turns its torch green, shows "Checkpoint!" and tints itself.
		// Reaching the second turns the first torch blue and its colour back to white, and moves
		// the respawn point to (0, 1.5, 15). The text object is gone after 105 frames.
		Run("contact enter Ball Checkpoint1");
		Assert.Equal(Color.green, Get<Renderer>("Torch1").material.color);
		Assert.Equal("Checkpoint!", Get<TextMesh>("Text").text);
		Assert.NotEqual(Color.white, Get<Renderer>("Checkpoint1").material.color);
		Run("contact enter Ball Checkpoint2");
		Assert.Equal(Color.blue, Get<Renderer>("Torch1").material.color);
		Assert.Equal(Color.white, Get<Renderer>("Checkpoint1").material.color);
		Assert.Equal(new Vector3(0, 1.5f, 15), Ball.GetCheckpointPosition());
		Run("frame 105");
		Assert.Null(Host.Find("Text"));
	}

	[Fact]
	public void BounceAllJumpsOnlyGroundedBouncers() {
		// BounceAll returns true only when at least one bouncer is grounded, and it gives the ball
		// an upward speed of 3.5 and plays its animation. With the ball moved to y 5 nothing is
		// grounded, so it returns false.
		Assert.True(Bouncer.BounceAll());
		Assert.Equal(3.5f, Ball.rigidbody.velocity.y);
		Assert.True(Ball.animation.isPlaying);
		Run("move Ball 0 5 0");
		Assert.False(Bouncer.BounceAll());
	}

	[Fact]
	public void RollingSoundFollowsTheSpinAndFadesAfterTheGround() {
		AudioSource rolling = Get<AudioSource>("Sounder");
		// Touching the floor starts the rolling sound. An angular velocity of magnitude 5 followed
		// by two stay contacts gives pitch 0.5 and volume 0.6. Ten frames with no contact fade the
		// volume to 0.
		Run("contact enter Sounder Floor");
		Assert.True(rolling.isPlaying);
		Ball.rigidbody.angularVelocity = new Vector3(5, 0, 0);
		Run("contact stay Sounder Floor", "contact stay Sounder Floor");
		Assert.Equal(0.5f, rolling.pitch);
		Assert.Equal(0.6f, rolling.volume, 3);
		Run("frame 10");
		Assert.Equal(0f, rolling.volume);
	}

	[Fact]
	public void HardImpactsPlaySoundsAndShowTheCollisionFace() {
		// After 5 settled frames a push of 2.5 along x is enough for a hard impact. It queues a
		// one-shot on the Sounder's second AudioSource, clones one Impact and swaps the face
		// texture, which returns to face_normal 60 frames later.
		Run("contact enter Sounder Floor", "frame 5", "push Ball 2.5 0 0", "frame 5");
		Assert.NotEmpty(Program.Find("Sounder").GetComponentsInChildren<AudioSource>()[1].oneShots);
		Assert.Equal(1, CountObjects("Impact(Clone)"));
		Assert.Equal("face_collision", Get<Renderer>("Face").material.mainTexture.name);
		Run("frame 60");
		Assert.Equal("face_normal", Get<Renderer>("Face").material.mainTexture.name);
	}

	[Fact]
	public void FaceTurnsToTheTravelDirectionAndShowsTheBallsState() {
		// After 20 frames of travel along +x the face points along (1, 0, 0). The texture then
		// follows the ball's state: a downward push gives face_fall, a fast sideways push gives
		// face_speed, and a stopped ball pressed at (500, 400) gives face_brake.
		Run("push Ball 2 0 0", "frame 20");
		Assert.Equal(new Vector3(1, 0, 0), Program.Find("Face").transform.forward);
		Run("push Ball 0 -3 0");
		Assert.Equal("face_fall", Get<Renderer>("Face").material.mainTexture.name);
		Run("push Ball 4 0 0");
		Assert.Equal("face_speed", Get<Renderer>("Face").material.mainTexture.name);
		Run("push Ball 0 0 0", "mouse 500 400");
		Assert.Equal("face_brake", Get<Renderer>("Face").material.mainTexture.name);
	}

	[Fact]
	public void FastBallStopsAtAWallAndStillMeetsWhatItSkipped() {
		// A wall clone stands at x -13. Moving the ball to x -15 in one step leaves it at -9.05
		// after the frame, so the jump is stopped at the wall rather than passing through it.
		Object.Instantiate(Program.Find("Wall"), new Vector3(-13, 1, 0), Quaternion.identity);
		Run("move Ball -15 0.5 0", "frame");
		Assert.Equal(-9.05f, Ball.transform.position.x, 3);
		// Two moves with no frame between them jump the ball from z 2 to z 10. The Pumpkin is
		// still counted and the Bones object is still removed, so items between the two positions
		// are met. The last two moves cross the exit, and 60 frames later level selection is
		// loaded with level1 completed.
		Run("move Ball -5 0.5 2", "move Ball -5 0.5 10", "frame");
		Assert.Equal(1, Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.Pumpkin));
		Assert.Null(Host.Find("Bones"));
		Run("move Ball 0 0.5 25", "move Ball 0 0.5 35", "frame 60");
		Assert.Equal("levelselection", Application.loadedLevelName);
		Assert.True(Game.HasLevelBeenCompletedByCurrentPlayer("level1"));
	}
}
