/*
 * Checks the flow between levels: gates in level selection and the ball's fading pass through
 * them, returning to a gate, the exit gate, stars and best results, video metadata, gate states
 * after completions, the level-selector exit, and gravity tilted by the device or the joystick.
 * Each test reaches its scene through the GameTest helpers, scripts ball positions and contacts as
 * commands, and reads components by object name.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
	static Ball Ball {
		get { return Get<Ball>("Ball"); }
	}

	static Color MeshColour {
		get { return Get<Renderer>("Mesh").material.color; }
	}

	static void Finish() {
		// ExitReached is called directly, and the frame after it lets the completion be processed
		// before the stats are read.
		Level.Current.ExitReached();
		Run("frame");
	}

	[Fact]
	public void PassingAGateLoadsItsLevelWithTheSoundFadedAndRestored() {
		// Set before leaving the first scene so the test can show that the fade during the gate
		// pass ends at this same 0.5.
		AudioListener.volume = 0.5f;
		ToLevelSelection();
		Assert.Equal(0.5f, AudioListener.volume);
		// The ball moves forward through Gate1Portal by enter, stay and exit. At z 9.9 the mesh
		// uses a transparent shader with alpha 0.6. Exiting at z 10.3 hides the ball and makes it
		// kinematic, and 25 frames later the volume has faded to between 0.2 and 0.3. Thirty more
		// frames load level1 and restore the volume to 0.5.
		Run("move Ball 0 1 9.5", "contact enter Ball Gate1Portal");
		Assert.Equal("Transparent/Specular", Get<Renderer>("Mesh").material.shader.name);
		Assert.True(Get<ParticleEmitter>("Gate1Effect").emit);
		Run("move Ball 0 1 9.9", "contact stay Ball Gate1Portal");
		Assert.Equal(0.6f, MeshColour.a, 3);
		Run("move Ball 0 1 10.3", "contact exit Ball Gate1Portal", "frame 25");
		Assert.True(Ball.rigidbody.isKinematic);
		Assert.False(Get<Renderer>("Mesh").enabled);
		Assert.InRange(AudioListener.volume, 0.2f, 0.3f);
		Run("frame 30");
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal("levelselection", Game.PreviousLevelName);
	}

	[Fact]
	public void BackingOutOfAGateRestoresTheBall() {
		ToLevelSelection();
		// Here the exit follows a stay at z 9.7, before the ball has reached z 10.3 as in the test
		// above. That counts as backing out: alpha returns to 1, the shader is reset, the gate
		// effect stops, and no level is loaded.
		Run("move Ball 0 1 9.5", "contact enter Ball Gate1Portal", "move Ball 0 1 9.7", "contact stay Ball Gate1Portal", "contact exit Ball Gate1Portal");
		Assert.Equal(1f, MeshColour.a);
		Assert.Null(Get<Renderer>("Mesh").material.shader);
		Assert.False(Get<ParticleEmitter>("Gate1Effect").emit);
		Run("frame 60");
		Assert.Equal("levelselection", Application.loadedLevelName);
	}

	[Fact]
	public void ComingBackTheBallAppearsAtThatGateAndIsReleased() {
		ToMenu();
		// A previous level of level1 places the ball at Gate1's (0, 1, 10), hidden and kinematic,
		// with Gate1Portal as the level's enter gate. After 55 frames it is released with velocity
		// (0, 0, -4).
		Game.PreviousLevelName = "level1";
		Load("levelselection");
		Assert.Equal(new Vector3(0, 1, 10), Ball.transform.position);
		Assert.True(Ball.rigidbody.isKinematic);
		Assert.False(Get<Renderer>("Mesh").enabled);
		Assert.Equal(Program.Find("Gate1Portal").transform, Level.Current.enterGate);
		Run("frame 55");
		Assert.False(Ball.rigidbody.isKinematic);
		Assert.Equal(new Vector3(0, 0, -4), Ball.rigidbody.velocity);
		Assert.True(Get<Renderer>("Mesh").enabled);
	}

	[Fact]
	public void ReachingTheOpenedExitFinishesTheLevel() {
		ToPlayLevel();
		// Entering the exit portal before the AreaTrigger does nothing. The trigger turns on the
		// twirl and plays the gate animation, and a full pass through the portal then finishes
		// level1.
		Run("contact enter Ball ExitGatePortal");
		Assert.Equal(1f, MeshColour.a);
		Assert.False(Program.Find("ExitGateTwirl").active);
		Run("contact enter Ball AreaTrigger");
		Assert.True(Program.Find("ExitGateTwirl").active);
		Assert.True(Get<Animation>("ExitGate").isPlaying);
		Run("move Ball 0 0.5 29.5", "contact enter Ball ExitGatePortal", "move Ball 0 0.5 29.9", "move Ball 0 0.5 30.3", "contact exit Ball ExitGatePortal", "frame 60");
		Assert.Equal("levelselection", Application.loadedLevelName);
		Assert.True(Game.HasLevelBeenCompletedByCurrentPlayer("level1"));
		Assert.True(Said("Everyplay.SetMetadata: level_name = level1"));
		Assert.Equal("level1", Game.PreviousLevelName);
	}

	[Fact]
	public void StarsCountFinishingEveryItemAndEveryFriendAndTheBestResultStays() {
		ToPlayLevel();
		// Forty-nine frames here plus the frame run by Finish make 50 frames, which the stats
		// record as a time of 1.0 (checked to 2 decimals).
		Run("frame 49");
		Finish();
		Game.LevelStats first = Game.StatsByCurrentPlayer("level1");
		Assert.Equal(1, first.stars);
		Assert.Equal(1f, first.time, 2);
		Assert.Equal(2, first.totalCoinsInLevel);
		Assert.True(Said("Everyplay.SetMetadata: max_rescued = 1"));
		Load("level1");
		// Collecting the Pumpkin and the Bones and pushing the ball into the Crate gives 3 stars,
		// and coinsCollected lists the item types in the order collected.
		Run("contact enter Ball Pumpkin", "contact enter Ball Bones", "push Ball 0 0 2", "contact enter Ball Crate");
		Finish();
		Game.LevelStats best = Game.StatsByCurrentPlayer("level1");
		Assert.Equal(3, best.stars);
		Assert.Equal(new[] { (int)OtherStuff.Type.Pumpkin, (int)OtherStuff.Type.Bones }, best.coinsCollected);
		Assert.True(Said("Everyplay.SetMetadata: stars = 3"));
		Load("level1");
		Finish();
		// A third run with nothing collected leaves the stored stats as the same object, so a
		// worse result does not replace the best.
		Assert.Same(best, Game.StatsByCurrentPlayer("level1"));
	}

	[Fact]
	public void VideoMetadataNeedsALivingInstance() {
		ToPlayLevel();
		// Destroy only queues the removal, so a frame is run before ExitReached to take the
		// settings object out of play. With it gone, no metadata is logged.
		Object.Destroy(Get<VideoShareSettings>("Main"));
		Run("frame");
		Level.Current.ExitReached();
		Assert.False(Said("Everyplay.SetMetadata"));
	}

	[Fact]
	public void GatesShowLockedOpenAndFinishedLevels() {
		ToLevelSelection();
		Assert.True(Program.Find("Gate1Twirl").active);
		Assert.True(Program.Find("Gate1Name").active);
		Assert.False(Program.Find("Gate1Time").active);
		Assert.Equal("level1", Get<TextMesh>("Gate1Name").text);
		Assert.False(Program.Find("Gate2Twirl").active);
		Assert.False(Get<Collider>("Gate2Portal").enabled);
		Assert.False(Get<Collider>("Exit").enabled);
		// A time of 83.456 s is shown as "1:23.45" (1 minute and 23.456 s cut to hundredths), and
		// one collected coin out of 2 as "1/2". The two stars light Star2 but not Star3. Finishing
		// level1 also unlocks Gate2 and enables the Exit.
		Game.LevelCompleted("level1", new Game.LevelStats { stars = 2, time = 83.456f, totalCoinsInLevel = 2, coinsCollected = { 1 } });
		Load("levelselection");
		Assert.Equal("completed", Get<Renderer>("Gate1Twirl").material.name);
		Assert.True(Program.Find("Gate1Star2").active);
		Assert.False(Program.Find("Gate1Star3").active);
		Assert.Equal("1:23.45", Get<TextMesh>("Gate1Time").text);
		Assert.Equal("1/2", Get<TextMesh>("Gate1Coins").text);
		Assert.True(Program.Find("Gate2Twirl").active);
		Assert.True(Get<Animation>("Gate2")["gateroll"].time > 0);
		Assert.True(Get<Collider>("Exit").enabled);
		Assert.True(Program.Find("ExitTwirl").active);
		// In the lite game, Gate2 stays locked even with level1 finished.
		Game.lite = true;
		Load("levelselection");
		Assert.False(Program.Find("Gate2Twirl").active);
	}

	[Fact]
	public void GateUnlockedByTheLevelJustFinishedOpensAfterADelay() {
		ToMenu();
		Game.LevelCompleted("level1", new Game.LevelStats());
		// Coming back from the level that has just unlocked Gate2 delays its opening: the twirl is
		// off at first and turns on 30 frames later with the opening animation, a particle burst
		// and one event indicator.
		Game.PreviousLevelName = "level1";
		Load("levelselection");
		Assert.False(Program.Find("Gate2Twirl").active);
		Run("frame 30");
		Assert.True(Program.Find("Gate2Twirl").active);
		Assert.True(Get<Animation>("Gate2")["gate_open"].time > 0);
		Assert.True(Get<ParticleSystem>("Gate2Burst").isPlaying);
		Assert.Equal(1, CountObjects("EventIndicator(Clone)"));
	}

	[Fact]
	public void LevelSelectorExitNeedsEveryNamedLevel() {
		ToMenu();
		// Host.Load is used instead of Load so the field can be set before the first frame runs.
		// An empty list and the list with an unfinished "level1" keep the exit closed, and only
		// the one-item list with an empty name opens it.
		foreach (string[] needed in new[] { new string[0], new[] { "", "level1" }, new[] { "" } }) {
			Host.Load("levelselection");
			Get<LevelSelectorExit>("Exit").levelsNeededCompleteToOpen = needed;
			Run("frame");
			Assert.Equal(needed.Length == 1, Get<Collider>("Exit").enabled);
			Assert.Equal(needed.Length == 1, Program.Find("ExitTwirl").active);
		}
	}

	[Fact]
	public void TiltingTheDeviceTiltsGravityWithinTheLimit() {
		ToPlayLevel();
		// After the first tilt, gravity leans toward x with a normalized x of sin 15°, keeps its
		// 9.81 magnitude, and draws the caret at x 88. A tilt of 45° toward y gives a normalized z
		// of only 0.5, a 30° lean, which is the limit.
		Run("tilt 0.1736 0 -0.9848", "frame");
		Assert.Equal(Mathf.Sin(15 * Mathf.Deg2Rad), Physics.gravity.normalized.x, 3);
		Assert.Equal(9.81f, Physics.gravity.magnitude, 3);
		Assert.Contains(Host.Screen, d => d.text == "caret" && Mathf.Abs(d.rect.x - 88) < 0.1f);
		Run("tilt 0 0.7071 -0.7071");
		Assert.Equal(0.5f, Physics.gravity.normalized.z, 3);
		// With a calibration angle of 45, a device tilted 45° gives gravity straight down. Once
		// the ball is released, a tilt of (0, 1, 0) also leaves gravity down.
		Run("set Main.Game.CurrentPlayer.calibrationAngle 45", "tilt 0.7071 0 -0.7071");
		Assert.Equal(Vector3.down, Physics.gravity.normalized);
		Run("set Level.GravityController.ballReleased true", "tilt 0 1 0");
		Assert.Equal(Vector3.down, Physics.gravity.normalized);
	}

	[Fact]
	public void JoystickTiltsGravityInJoystickMode() {
		ToPlayLevel();
		// A press outside joystick mode does not tilt gravity. In joystick mode the joystick
		// texture shows, and a press at (170, 170) leans gravity by sin 13.75° equally on x and z,
		// without starting braking.
		Run("mouse 170 120", "frame");
		Assert.Equal(Vector3.down, Physics.gravity.normalized);
		Run("set Main.Game.CurrentPlayer.cameraMode VirtualJoystickControl", "frame", "mouse 170 170", "frame");
		Assert.True(Get<GUITexture>("Single_Joystick").enabled);
		Vector3 g = Physics.gravity.normalized;
		Assert.Equal(Mathf.Sin(13.75f * Mathf.Deg2Rad), g.x, 3);
		Assert.Equal(g.x, g.z, 3);
		Assert.False(Ball._braking);
	}
}
