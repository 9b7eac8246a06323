// The game's scenes, built in code as the engine's scene files would hold them; missing art is a blank texture.
using UnityEngine;

/// <summary>
/// Each scene is a method that creates its objects directly, and Host.Scenes maps a level name to
/// the method that builds it.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The ball and its sounder sit on this layer, and the ball's BallDontGoThrough mask covers
	/// every layer but this one: ~(1 &lt;&lt; 8) clears only bit 8, value 256.
	/// </summary>
	const int PlayerLayer = 8;

	/// <summary>Registers the first scene and loads it; it registers the others under Game's level names.</summary>
	public static void Start() {
		// Only the splash is registered here; Splash adds the others, because their names come
		// from the Game component it creates.
		Host.Scenes["splash"] = Splash;
		Host.Load("splash");
	}

	static Texture2D Art(string name, int width = 64, int height = 64) {
		// Every picture is a blank texture of the given size, 64 by 64 unless stated, known only
		// by its name.
		return new Texture2D(width, height) { name = name };
	}

	static AudioClip Clip(string name, float length = 1f) {
		// A clip is just a name and a length, 1 unless stated.
		return new AudioClip(name, length);
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null) {
		// The position is set before the parent; a null parent leaves the object at the scene
		// root.
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.parent = parent;
		return go;
	}

	static GameObject Prefab(string name) {
		// Each prefab made here carries a ParticleSystem, so every effect field gets an object
		// with one.
		GameObject go = Host.Prefab(new GameObject(name));
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static T Box<T>(string name, Vector3 position, Vector3 size, bool trigger, Transform parent = null) where T : Component {
		GameObject go = Make(name, position, parent);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		go.AddComponent<Renderer>();
		// Every box gets a collider of the given size and a renderer; T is taken from what is
		// already there before one is added, so Box<Renderer> returns the renderer just added
		// rather than a second one.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static AudioSource Sound(GameObject go, string clip, bool loop = false, bool playOnAwake = false) {
		AudioSource source = go.AddComponent<AudioSource>();
		// A null name leaves the source without a clip, as with the pressure button's.
		source.clip = clip == null ? null : Clip(clip);
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		return source;
	}

	// Most scripts play their clips themselves, so the default clip plays automatically only where a scene says so.
	static Animation Animated(GameObject go, float length, params string[] clips) {
		Animation animation = go.AddComponent<Animation>();
		animation.playAutomatically = false;
		// All clips of one object share the given length, each registered under its own name.
		foreach (string clip in clips) {
			animation.AddClip(new AnimationClip(clip, length), clip);
		}
		return animation;
	}

	static void Camera(bool follower = false) {
		// Every camera sits 12 units above the origin, turned 90 degrees about x to look straight
		// down, and is tagged MainCamera.
		GameObject go = Make("Main Camera", new Vector3(0, 12, 0));
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		// Only level scenes ask for the follower scripts; menus and credits get a plain camera.
		if (follower) {
			go.AddComponent<MainCamera>();
			go.AddComponent<SortModeFix>();
		}
	}

	// The first scene: "Main" with every persistent part, the audio listener and the splash.
	static void Splash() {
		// Game keeps its object across loads through DontDestroyOnLoad in its Awake, so the
		// components added here and the Music child outlast each scene.
		GameObject main = new GameObject("Main");
		Game game = main.AddComponent<Game>();
		game.logoImage = Art("logo", 400, 200);
		Sound(main, "click");
		// Menus that open later start disabled; the pause menu, adjustment UI and GUI helper stay
		// on.
		main.AddComponent<SettingsMenu>().enabled = false;
		main.AddComponent<LoadingScreen>().enabled = false;
		main.AddComponent<PauseMenu>();
		BuyFullGameMenu buy = main.AddComponent<BuyFullGameMenu>();
		buy.enabled = false;
		buy.backGroundImage = Art("buy_background", 1024, 768);
		buy.cropBackground = Art("buy_crop", 1024, 768);
		buy.androidFullUrl = "market://details?id=example.ballgame.full";
		main.AddComponent<AdjustmentUI>();
		main.AddComponent<GUIHelper>();
		main.AddComponent<ConfirmDialog>().enabled = false;
		RateThisAppDialog rate = main.AddComponent<RateThisAppDialog>();
		rate.andLiteUrl = "market://details?id=example.ballgame.lite";
		rate.andFullUrl = "market://details?id=example.ballgame.full";
		// Both rate dialog triggers name the starting level, read from Game's field default.
		rate.launchInLiteAtStartOfLevel = game.startingLevel;
		rate.launchInFullAlwaysAtEndOfLevel = game.startingLevel;
		main.AddComponent<AnalyticCounters>();
		main.AddComponent<AchievementCounter>();
		main.AddComponent<VideoShareSettings>();
		main.AddComponent<PowerupSystem>();
		main.AddComponent<PowerupShop>();
		GravityIndicator gauge = main.AddComponent<GravityIndicator>();
		gauge.background = Art("gauge", 128, 128);
		gauge.caret = Art("caret", 16, 16);
		WitchItemIndicator items = main.AddComponent<WitchItemIndicator>();
		items.batWingsIcon = Art("batwings");
		items.bonesIcon = Art("bones");
		items.bottleIcon = Art("bottle");
		items.pumpkinIcon = Art("pumpkin");
		items.diamondIcon = Art("diamond");
		items.wormIcon = Art("worm");
		EventIndicatorSystem indicators = main.AddComponent<EventIndicatorSystem>();
		indicators.indicatorPrefab = IndicatorPrefab();
		indicators.oldArrowTex = Art("old_arrow");
		indicators.oldTimerTex = Art("old_timer");
		indicators.oldTimerArrowTex = Art("old_timer_arrow");

		GameObject music = Make("Music", Vector3.zero, main.transform);
		// Music loops and plays on awake; its clip's length is set to 120 after Sound creates it.
		Sound(music, "music", true, true).clip.length = 120;
		music.AddComponent<MusicVolumeController>();

		GameObject listener = new GameObject("Audio Listener");
		listener.AddComponent<AudioListener>();
		listener.AddComponent<AudioListenerPositionHandler>();
		Camera();
		new GameObject("Splash").AddComponent<SplashScreen>();

		// These names come from Game's fields, so this registration must follow
		// AddComponent<Game>; calibration alone uses a fixed name.
		Host.Scenes[game.mainMenuLevel] = MainMenuScene;
		Host.Scenes[game.creditsLevel] = Credits;
		Host.Scenes["calibration"] = Calibration;
		Host.Scenes[game.LevelSelectionLevel] = LevelSelection;
		Host.Scenes[game.startingLevel] = PlayLevel;
	}

	static EventIndicator IndicatorPrefab() {
		// The timer arrow hangs under the timer rather than the root, and the countdown clip is
		// the one here that plays automatically, overriding Animated's default.
		GameObject go = Host.Prefab(new GameObject("EventIndicator"));
		go.tag = "EventIndicator";
		Sound(go, "tick", true);
		EventIndicator indicator = go.AddComponent<EventIndicator>();
		indicator.arrow = Make("Arrow", Vector3.zero, go.transform);
		indicator.timer = Make("Timer", Vector3.zero, go.transform);
		indicator.timerArrow = Make("TimerArrow", Vector3.zero, indicator.timer.transform);
		indicator.arrow.AddComponent<Renderer>();
		indicator.timer.AddComponent<Renderer>();
		indicator.timerArrow.AddComponent<Renderer>();
		Animated(indicator.timer, 1, "countdown").playAutomatically = true;
		return indicator;
	}

	static void MainMenuScene() {
		Camera();
		GameObject menu = new GameObject("MainMenu");
		// Only MainMenu starts enabled; the other three panels wait, disabled, on the same object.
		menu.AddComponent<MainMenu>();
		menu.AddComponent<OtherMenu>().enabled = false;
		menu.AddComponent<HiScoreList>().enabled = false;
		LevelSelectingMenu levels = menu.AddComponent<LevelSelectingMenu>();
		levels.enabled = false;
		// This reads Game.Singleton, so the splash must have loaded first; the list holds the
		// level selection, then the starting level.
		levels.levels = new string[] { Game.Singleton.LevelSelectionLevel, Game.Singleton.startingLevel };
	}

	static void Credits() {
		Camera();
		// The credits reuse SplashScreen on an object of their own.
		new GameObject("Credits").AddComponent<SplashScreen>();
	}

	// The calibration: the menu on a level of its own, so that the tilt can be felt.
	static void Calibration() {
		// The calibration menu comes before the level base and the ball.
		new GameObject("Calibration").AddComponent<CalibrationMenu>();
		Level level = LevelBase(false);
		level.isCalibrationLevel = true;
		level.ball = Ball();
	}

	// What every level holds: "Level", the joystick, the following camera and a floor. The ball comes
	// last, so that it starts after the gate that may put it elsewhere.
	static Level LevelBase(bool selection) {
		// GravityController is only added here, so gravity tilts only in scenes built through
		// LevelBase.
		GameObject go = new GameObject("Level");
		Sound(go, "ambience", true, true);
		go.AddComponent<GravityController>();
		Level level = go.AddComponent<Level>();
		level.isLevelSelectionLevel = selection;
		// GravityController.Start finds the joystick by the exact name 'Single Joystick', so
		// renaming the object leaves the joystick unread.
		GameObject joystick = new GameObject("Single Joystick");
		// Joystick measures a press from this inset's centre (120, 120) over half its size (100):
		// a press at (170, 120) gives direction (0.5, 0).
		joystick.AddComponent<GUITexture>().pixelInset = new Rect(20, 20, 200, 200);
		joystick.AddComponent<Joystick>();
		Camera(true);
		// The floor is 1 unit high and centred at -0.5, so its top is at y 0, half a unit below
		// where the ball starts.
		Box<Renderer>("Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), false);
		return level;
	}

	static Ball Ball() {
		GameObject go = Make("Ball", new Vector3(0, 0.5f, 0));
		go.tag = "Player";
		go.layer = PlayerLayer;
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>();
		Sound(go, "brake", true);
		Animation animation = Animated(go, 0.5f, "balljump", "squash");
		go.AddComponent<Powerup>();
		go.AddComponent<Bouncer>();
		go.AddComponent<BallDontGoThrough>().layerMask = ~(1 << PlayerLayer);

		// Mesh, face, sounder, shadow and trail parent are children of the ball, placed at its
		// position.
		GameObject mesh = Make("Mesh", go.transform.position, go.transform);
		mesh.AddComponent<Renderer>().material.mainTexture = Art("ball");
		GameObject face = Make("Face", go.transform.position, go.transform);
		face.AddComponent<Renderer>().material.mainTexture = Art("face_normal");
		ChangingFace faces = face.AddComponent<ChangingFace>();
		faces.collisionTexture = Art("face_collision");
		faces.fallTexture = Art("face_fall");
		faces.speedTexture = Art("face_speed");
		faces.brakeTexture = Art("face_brake");
		face.AddComponent<BallFace>();
		GameObject sounder = Make("Sounder", go.transform.position, go.transform);
		sounder.layer = PlayerLayer;
		BallSounder sounds = sounder.AddComponent<BallSounder>();
		// The sounder's SphereCollider is not added here: it is read back after BallSounder is
		// added, so it must be on the object by then, and it becomes a 0.55-radius trigger.
		sounder.GetComponent<SphereCollider>().isTrigger = true;
		sounder.GetComponent<SphereCollider>().radius = 0.55f;
		sounds.rollingClip = Clip("rolling");
		sounds.collisionClip = new AudioClip[] { Clip("impact1"), Clip("impact2") };
		sounds.collisionAnimation = animation;
		sounds.collisionEffect = Prefab("Impact");
		Make("Shadow", go.transform.position, go.transform).AddComponent<Projector>();

		// Ball is added after all its parts, so meshObject, the trail parent and the effects point
		// at objects that already exist.
		Ball ball = go.AddComponent<Ball>();
		ball.fallingSound = Clip("falling", 2);
		ball.floorCrack = Prefab("Crack");
		ball.deathEffect = Prefab("DeathEffect");
		ball.resetEffect = Prefab("ResetEffect");
		ball.brakeSoundMinVelocity = 0.5f;
		ball.meshObject = mesh;
		ball.brakeTrailParent = Make("TrailParent", go.transform.position, go.transform).transform;
		ball.brakeTrailPrefab = Prefab("BrakeTrail").AddComponent<TrailRenderer>();
		return ball;
	}

	// A gate: the parent holds the animations; the portal, its twirl and effects, and in the level
	// selection its stats display, are children.
	static Portal Gate(Level level, string name, Vector3 position, string toLevel, string openedWhenCompleted = null) {
		// The gate parent holds the two gate clips, and the portal box is its child at the same
		// position.
		GameObject gate = Make(name, position);
		Animated(gate, 1, "gateroll", "gate_open");
		// A 2 by 2 by 0.5 trigger box whose collider also serves as the pass trigger.
		Portal portal = Box<Portal>(name + "Portal", position, new Vector3(2, 2, 0.5f), true, gate.transform);
		portal.changesToLevel = toLevel;
		portal.level = level;
		portal.passTrigger = portal.collider;
		Sound(portal.gameObject, "whoosh");
		portal.twirl = Make(name + "Twirl", position, gate.transform);
		portal.twirl.AddComponent<Renderer>();
		Sound(portal.twirl, "hum", true);
		portal.gateBurstEffect = Make(name + "Burst", position, gate.transform).AddComponent<ParticleSystem>();
		portal.portalEffect = Make(name + "Effect", position, gate.transform).AddComponent<ParticleEmitter>();
		portal.portalEffect.emit = false;
		// Only a null argument skips the stats display; string.Empty still builds one, as with
		// Gate1, while ExitGate passes nothing.
		if (openedWhenCompleted == null) {
			return portal;
		}

		// The stats float 2 units above the gate and share the portal's twirl, burst and pass
		// trigger.
		GateStatsDisplay stats = Make(name + "Stats", position + Vector3.up * 2, gate.transform).AddComponent<GateStatsDisplay>();
		Sound(stats.gameObject, "gate_open");
		stats.openedWhenCompletedLevel = openedWhenCompleted;
		stats.twirl = portal.twirl;
		stats.gateBurstEffect = portal.gateBurstEffect;
		stats.passTrigger = portal.passTrigger;
		// The open effect is a ParticleAnimator on the burst's own object, so both refer to one
		// object.
		stats.openEffect = portal.gateBurstEffect.gameObject.AddComponent<ParticleAnimator>();
		// Plain materials without a shader: blue for not completed, green for completed.
		stats.notCompletedMaterial = new Material((Shader)null) { name = "not_completed", color = Color.blue };
		stats.completedMaterial = new Material((Shader)null) { name = "completed", color = Color.green };
		stats.stars = new GameObject[] { Make(name + "Star1", position, stats.transform), Make(name + "Star2", position, stats.transform), Make(name + "Star3", position, stats.transform) };
		stats.timeText = Make(name + "Time", position, stats.transform).AddComponent<TextMesh>();
		stats.coinsText = Make(name + "Coins", position, stats.transform).AddComponent<TextMesh>();
		stats.nameText = Make(name + "Name", position, stats.transform).AddComponent<TextMesh>();
		return portal;
	}

	// The level selection: a gate to the starting level, one it unlocks (to the credits), and the exit.
	static void LevelSelection() {
		Level level = LevelBase(true);
		// Gate1 leads to the starting level with an empty unlock name; Gate2 leads to the credits
		// and names the starting level as its unlock.
		Gate(level, "Gate1", new Vector3(0, 1, 10), Game.Singleton.startingLevel, string.Empty);
		Gate(level, "Gate2", new Vector3(10, 1, 10), Game.Singleton.creditsLevel, Game.Singleton.startingLevel);
		LevelSelectorExit exit = Box<LevelSelectorExit>("Exit", new Vector3(-10, 1, 10), new Vector3(2, 2, 0.5f), true);
		// The exit needs the starting level completed, and its own box collider is its pass
		// trigger.
		exit.levelsNeededCompleteToOpen = new string[] { Game.Singleton.startingLevel };
		exit.passTrigger = exit.collider;
		exit.twirl = Make("ExitTwirl", exit.transform.position, exit.transform);
		// The ball is built last, after the gates.
		level.ball = Ball();
	}

	// A pressure button on its base, whose press clip sends ButtonDown at its end and ButtonUp at 0.
	static Button PressureButton(string suffix, Vector3 position) {
		GameObject buttonBase = Make("ButtonBase" + suffix, position);
		AnimationClip press = Animated(buttonBase, 0.5f, "press").clip;
		press.AddEvent(new AnimationEvent { time = 0.5f, functionName = "ButtonDown" });
		press.AddEvent(new AnimationEvent { time = 0, functionName = "ButtonUp" });
		// ButtonAnimEvents sits on the base, the object whose press animation carries the events.
		buttonBase.AddComponent<ButtonAnimEvents>();
		// The button itself is a solid 1 by 0.2 by 1 box under its base.
		Button button = Box<Button>("Button" + suffix, position, new Vector3(1, 0.2f, 1), false, buttonBase.transform);
		// The source gets no clip; the press clip goes into pressSound instead.
		Sound(button.gameObject, null);
		button.pressSound = Clip("press");
		return button;
	}

	// The play level: one of each gameplay part.
	static void PlayLevel() {
		Level level = LevelBase(false);
		Box<Renderer>("Wall", new Vector3(-10, 1, 0), new Vector3(1, 2, 4), false);

		for (int i = 1; i <= 2; i++) {
			// The checkpoints lie at z 10 and 15 (5 + 5 * i for i = 1 and 2), each with a torch
			// one unit to the side, held under it.
			Checkpoint checkpoint = Box<Checkpoint>("Checkpoint" + i, new Vector3(0, 0, 5 + 5 * i), new Vector3(2, 0.2f, 2), true);
			checkpoint.sound = Clip("checkpoint");
			checkpoint.torch = Make("Torch" + i, new Vector3(1, 1, 5 + 5 * i), checkpoint.transform);
			checkpoint.torch.AddComponent<Renderer>();
			checkpoint.torch.AddComponent<Torch>();
		}

		Batjar bat = Make("Batjar", new Vector3(5, 2, 10), null).AddComponent<Batjar>();
		Animated(bat.gameObject, 1, "batjar_hover", "batjar_fly");
		bat.steps = new int[] { 2, 1 };
		bat.waypoints = new Transform[] {
			Make("Waypoint1", new Vector3(5, 2, 12), null).transform,
			Make("Waypoint2", new Vector3(7, 2, 12), null).transform,
			Make("Waypoint3", new Vector3(7, 2, 10), null).transform
		};
		bat.speed = 5;

		// The first button triggers only the bat; the second, through multiTriggered, triggers the
		// bat and the exit portal.
		PressureButton("", new Vector3(5, 0, 0)).triggered = bat.gameObject;

		Portal exit = Gate(level, "ExitGate", new Vector3(0, 1, 30), string.Empty);
		// The exit gate leads to an empty level name and starts closed; the area trigger at z 20
		// targets the gate parent, not the portal.
		exit.exitOpenAtStart = false;
		Box<AreaTrigger>("AreaTrigger", new Vector3(0, 0.5f, 20), new Vector3(4, 1, 1), true).target = exit.transform.parent;
		PressureButton("2", new Vector3(-5, 0, 0)).multiTriggered = new Button.MultiTriggered[] {
			new Button.MultiTriggered { triggered = bat.gameObject }, new Button.MultiTriggered { triggered = exit.gameObject }
		};

		BreakableObject crate = Box<BreakableObject>("Crate", new Vector3(10, 0.5f, 10), Vector3.one, true);
		Sound(crate.gameObject, "crash");
		crate.breakEffect = Prefab("BreakEffect");
		foreach (string part in new string[] { "Plank1", "Plank2", "Friend" }) {
			// Each part is a kinematic box without gravity at the crate's position and under it;
			// the friend gets RescuableFriendly, the planks a thud and a BreakablePart.
			Rigidbody body = Box<Rigidbody>(part, crate.transform.position, Vector3.one * 0.4f, false, crate.transform);
			body.isKinematic = true;
			body.useGravity = false;
			if (part == "Friend") {
				body.gameObject.AddComponent<RescuableFriendly>();
			} else {
				Sound(body.gameObject, "thud");
				body.gameObject.AddComponent<BreakablePart>().destroyEffect = Prefab("PartEffect");
			}
		}
		Box<CrushableProp>("Pot", new Vector3(10, 0.5f, 15), Vector3.one, true).crushEffect = Prefab("CrushEffect");
		BouncerTile tile = Box<BouncerTile>("BouncerTile", new Vector3(10, 0, 20), new Vector3(2, 0.2f, 2), false);
		Animated(tile.gameObject, 0.3f, "bounce");
		Sound(tile.gameObject, "boing");
		Box<OtherStuff>("Pumpkin", new Vector3(-5, 0.5f, 5), Vector3.one, true).type = OtherStuff.Type.Pumpkin;
		Box<OtherStuff>("Bones", new Vector3(-5, 0.5f, 8), Vector3.one, true).type = OtherStuff.Type.Bones;

		GameObject sign = Make("Sign", new Vector3(-20, 1, 0));
		sign.AddComponent<TextMesh>().text = "Roll on!";
		sign.AddComponent<Renderer>();
		sign.AddComponent<Shadow3DText>();

		AnimationOffset offset = Make("Swinger", new Vector3(-20, 1, 5)).AddComponent<AnimationOffset>();
		// The swing clip plays automatically, with a half-second offset and a 1 second start
		// delay.
		Animated(offset.gameObject, 2, "swing").playAutomatically = true;
		Sound(offset.gameObject, "creak", true, true);
		offset.offsetInSeconds = 0.5f;
		offset.startDelayInSeconds = 1;
		GameObject pusher = Make("pusher", new Vector3(-20, 1, 10));
		Animated(pusher, 1, "push");
		Sound(pusher, "push");
		pusher.AddComponent<AnimationTimer>().interval = 2;
		GameObject player = Make("SoundPlayer", new Vector3(-20, 1, 15));
		Animated(player, 1, "open");
		Sound(player, "door");
		player.AddComponent<AnimationSoundPlayer>().clips = new AudioClip[] { Clip("squeak"), Clip("slam") };
		GameObject sparks = Make("Sparks", new Vector3(-20, 1, 20));
		// The controller's ps is the ParticleSystem on its own object.
		sparks.AddComponent<AnimationParticleController>().ps = sparks.AddComponent<ParticleSystem>();
		Make("Debris", new Vector3(-20, 1, 25)).AddComponent<AnimationSelfDestructHelper>();
		GameObject roller = Make("Roller", new Vector3(-20, 1, 30));
		Animated(roller, 1, "gateroll");
		roller.AddComponent<GateRollAnimationStart>();
		GameObject water = Make("Water", new Vector3(-25, 0, 0));
		water.AddComponent<Renderer>().material.mainTexture = Art("water", 256, 256);
		water.AddComponent<UVAnimation>().frameSize = 64;
		Make("Background", new Vector3(3, 3, 3)).AddComponent<BackgroundPositionLock>();
		// The follower box is made after the ball, because it targets the ball's transform.
		level.ball = Ball();
		Box<ColliderFollow>("Follower", Vector3.zero, Vector3.one, true).target = level.ball.transform;
	}
}
