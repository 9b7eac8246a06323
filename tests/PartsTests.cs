/*
 * Xunit tests that drive the play level through scripted Run commands and then check scene state.
 * Objects are looked up by name with Get<T>, Host.Find, CountObjects, Said and Drawn. The tests
 * cover buttons, event indicators, area triggers, the Batjar flyer, breakable crates and parts,
 * bouncer tiles, HUD icons, shadow text, animation helpers, followers and counters. Every
 * assertion reads live objects, so the order of Run steps inside a test is part of what it checks.
 */
using UnityEngine;
using Xunit;

public class PartsTests : GameTest {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts from a freshly loaded play
	/// level rather than one changed by an earlier test.
	/// </summary>
	public PartsTests() {
		ToPlayLevel();
	}

	/// <summary>
	/// This is looked up again on each read, so the tests see the Batjar in the current scene when
	/// they check its currentPath after presses and triggers.
	/// </summary>
	static Batjar Bat {
		get { return Get<Batjar>("Batjar"); }
	}

	[Fact]
	public void ButtonTriggersItsTargetWhenPressedAndResetsWhenLeft() {
		// One press must move the bat to path 1 and spawn exactly one indicator. Leaving the
		// button and pressing it again must reach path 2, which shows that the button reset on
		// exit.
		Run("contact enter Ball Button", "frame 80");
		Assert.Equal(1, Bat.currentPath);
		Assert.Equal(1, CountObjects("EventIndicator(Clone)"));
		Run("contact exit Ball Button", "frame 60", "contact enter Ball Button", "frame 60");
		Assert.Equal(2, Bat.currentPath);
		Assert.NotEmpty(Get<AudioSource>("Button").oneShots);
	}

	[Fact]
	public void ButtonWithoutResetStaysPressedAndAListOfTargetsAllHearIt() {
		// With allowReset off, a second press on Button must not replay or advance the press
		// animation. A press on Button2 then has to reach both the bat (path 2) and ExitGateTwirl.
		Run("set Button.Button.allowReset false", "contact enter Ball Button", "frame 30", "contact exit Ball Button", "frame 120");
		Assert.Equal(0f, Get<Animation>("ButtonBase")["press"].time);
		Run("contact enter Ball Button", "frame 30");
		Assert.False(Get<Animation>("ButtonBase").isPlaying);
		Assert.Equal(0f, Get<Animation>("ButtonBase")["press"].time);
		Run("contact enter Ball Button2", "frame 60");
		Assert.Equal(2, Bat.currentPath);
		Assert.True(Program.Find("ExitGateTwirl").active);
	}

	[Fact]
	public void StayingButtonResetsItselfAfterItsDelay() {
		// A staying button with a one-second reset delay is checked midway through its indicator
		// time and press animation. Later frames must rewind the press to 0, and a fresh press
		// must advance the bat again.
		Run("set Button.Button.staysPressed true", "set Button.Button.resetAfterSeconds 1", "contact enter Ball Button", "frame 30", "contact exit Ball Button");
		Assert.Equal(1.5f, Get<EventIndicator>("EventIndicator(Clone)").time);
		Assert.Equal(0.5f, Get<Animation>("ButtonBase")["press"].time);
		Run("frame 80");
		Assert.Equal(0f, Get<Animation>("ButtonBase")["press"].time);
		Run("frame 100", "contact enter Ball Button", "frame 60");
		Assert.Equal(2, Bat.currentPath);
	}

	[Fact]
	public void IndicatorFollowsTheBallAndFadesInAndOut() {
		// ShowIndicator is called directly here, not through a part. The arrow's alpha starts near
		// 0, within one digit of precision, and must reach 1 once the ball has moved and frames
		// have passed.
		EventIndicatorSystem.Singleton.ShowIndicator(new Vector3(0, 0.5f, 20), 2, 1);
		Run("frame");
		EventIndicator first = Get<EventIndicator>("EventIndicator(Clone)");
		Assert.True(first.timer.active);
		Assert.True(first.audio.isPlaying);
		Assert.Equal(0f, first.arrow.renderer.material.color.a, 1);
		Run("move Ball 3 0.5 0", "frame 25");
		Assert.Equal(1f, first.arrow.renderer.material.color.a);
		Assert.Equal(0.54f, first.timer.animation["countdown"].time, 2);
		Assert.Equal(new Vector3(3, 0.5f, 0), first.transform.position);
		// The indicator sits on the ball and faces the target. From (3, 0.5, 0) to (0, 0.5, 20)
		// the direction is (-3, 0, 20), which is checked to within about a degree.
		Assert.Equal(0, Vector3.Angle(new Vector3(-3, 0, 20), first.transform.forward), 1);
		// A second indicator for the same target must retire the first one: its texture switches
		// to old_arrow and its audio stops. After 110 frames, no indicator clones may remain.
		EventIndicatorSystem.Singleton.ShowIndicator(new Vector3(0, 0.5f, 20), 2);
		Assert.Equal("old_arrow", first.arrow.renderer.material.mainTexture.name);
		Assert.False(first.audio.isPlaying);
		Run("frame 110");
		Assert.Equal(0, CountObjects("EventIndicator(Clone)"));
	}

	[Fact]
	public void ArrowOnlyIndicatorEndsNearItsTarget() {
		// The trailing true and false arguments must leave both the timer and the arrow inactive,
		// and the indicator must be gone within 60 frames.
		EventIndicatorSystem.Singleton.ShowIndicator(new Vector3(0, 0.5f, 1), 10, 0, true, false);
		Run("frame");
		Assert.False(Get<EventIndicator>("EventIndicator(Clone)").timer.active);
		Assert.False(Get<EventIndicator>("EventIndicator(Clone)").arrow.active);
		Run("frame 60");
		Assert.Equal(0, CountObjects("EventIndicator(Clone)"));
	}

	[Fact]
	public void AreaTriggerFiresOnceWhenOneShot() {
		GameObject twirl = Program.Find("ExitGateTwirl");
		// Sounder contact must not fire the trigger, only Ball contact does. The twirl is switched
		// off by hand so that a repeat Ball contact shows oneShot blocking it until oneShot is set
		// false.
		Run("contact enter Sounder AreaTrigger");
		Assert.False(twirl.active);
		Run("contact enter Ball AreaTrigger");
		Assert.True(twirl.active);
		twirl.active = false;
		Run("contact enter Ball AreaTrigger");
		Assert.False(twirl.active);
		Run("set AreaTrigger.AreaTrigger.oneShot false", "contact enter Ball AreaTrigger");
		Assert.True(twirl.active);
	}

	[Fact]
	public void BatjarFliesItsNextGroupOfWaypointsThenHovers() {
		// Each OnTriggerDown flies the next waypoint group. Staying within 0.2 of (7, 2, 12) for
		// 30 more frames is the hover. Once path 2 is done, a further trigger must leave the
		// batjar_fly time unchanged.
		Run("send Batjar OnTriggerDown", "frame 50");
		Assert.True(Vector3.Distance(new Vector3(7, 2, 12), Bat.transform.position) < 0.2f);
		Assert.True(Get<Animation>("Batjar").isPlaying);
		Run("frame 30");
		Assert.True(Vector3.Distance(new Vector3(7, 2, 12), Bat.transform.position) < 0.2f);
		Run("send Batjar OnTriggerDown", "frame 30");
		Assert.True(Vector3.Distance(new Vector3(7, 2, 10), Bat.transform.position) < 0.2f);
		Assert.Equal(2, Bat.currentPath);
		float flown = Get<Animation>("Batjar")["batjar_fly"].time;
		Run("send Batjar OnTriggerDown", "frame");
		Assert.Equal(flown, Get<Animation>("Batjar")["batjar_fly"].time);
	}

	[Fact]
	public void FastPlayerBreaksTheCrateFreeingItsPartsAndFriend() {
		// A z push of 0.5 leaves the crate whole, while a push of 2 breaks it. The break disables
		// the collider, vibrates, plays sound, adds one break effect, unparents the planks as
		// dynamic bodies, and removes and counts the friend.
		Run("push Ball 0 0 0.5", "contact enter Ball Crate");
		Assert.True(Get<Collider>("Crate").enabled);
		Run("push Ball 0 0 2", "contact enter Ball Crate");
		Assert.False(Get<Collider>("Crate").enabled);
		Assert.True(Said("Handheld.Vibrate"));
		Assert.True(Get<AudioSource>("Crate").isPlaying);
		Assert.Equal(1, CountObjects("BreakEffect(Clone)"));
		Assert.Null(Get<Transform>("Plank1").parent);
		Assert.False(Get<Rigidbody>("Plank1").isKinematic);
		Assert.Null(Host.Find("Friend"));
		Assert.Equal(1, Level.Current.friendsRescued);
	}

	[Fact]
	public void LoosePartsBreakOnThePlayerAndFallenOnesGo() {
		// A fast first hit only sounds the plank. After the crate contact, the plank is destroyed
		// with one PartEffect and the ball keeps a z velocity of 4. Plank2, dropped to y -25, is
		// removed, and Pot is crushed by Sounder contact.
		Run("push Ball 0 0 5", "contact enter Ball Plank1");
		Assert.NotNull(Host.Find("Plank1"));
		Assert.True(Get<AudioSource>("Plank1").isPlaying);
		Run("contact enter Ball Crate", "contact enter Ball Plank1");
		Assert.Null(Host.Find("Plank1"));
		Assert.Equal(1, CountObjects("PartEffect(Clone)"));
		Assert.Equal(4f, Get<Rigidbody>("Ball").velocity.z, 3);
		Run("move Plank2 10 -25 10");
		Assert.Null(Host.Find("Plank2"));
		Run("contact enter Sounder Pot");
		Assert.Null(Host.Find("Pot"));
		Assert.Equal(1, CountObjects("CrushEffect(Clone)"));
	}

	[Fact]
	public void BouncerTilePushesForItsTime() {
		// Bouncer contact must give a y velocity of 8 within 2 frames. A second contact, with
		// velocity zeroed before and after 10 frames, must stay at zero, so the push has ended by
		// then.
		Run("contact enter Ball BouncerTile", "frame 2");
		Assert.Equal(8f, Get<Rigidbody>("Ball").velocity.y, 3);
		Run("contact enter Ball BouncerTile", "push Ball 0 0 0", "frame 10", "push Ball 0 0 0", "frame 2");
		Assert.Equal(Vector3.zero, Get<Rigidbody>("Ball").velocity);
		Assert.True(Get<AudioSource>("BouncerTile").isPlaying);
	}

	[Fact]
	public void WitchItemIconsLightUpForCollectedItemsInEggMode() {
		// Icons show only in egg mode: the collected pumpkin is drawn lit and the uncollected
		// bones are drawn unlit. Activating the powerup shop hides them again.
		Assert.False(Drawn("pumpkin"));
		Run("set Main.Game.BallIsEgg true", "contact enter Ball Pumpkin", "frame");
		Assert.Contains(Host.Screen, d => d.text == "pumpkin" && d.enabled);
		Assert.Contains(Host.Screen, d => d.text == "bones" && !d.enabled);
		Run("set Main.PowerupShop.Activated true", "frame");
		Assert.False(Drawn("pumpkin"));
	}

	[Fact]
	public void ShadowTextFollowsItsText() {
		// The shadow is a child clone copying the sign's text and offset position. After one frame
		// it must copy the new text, take the sign's alpha over black RGB and mirror
		// renderer.enabled. Disabling Shadow3DText deactivates it.
		Transform shadow = Get<Transform>("Sign").GetChild(0);
		Assert.Equal("Sign(Clone)", shadow.name);
		Assert.Equal("Roll on!", shadow.GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(-19.8f, 0.8f, 0.1f), shadow.position);
		Get<TextMesh>("Sign").text = "Go";
		Get<Renderer>("Sign").material.color = new Color(1, 1, 1, 0.5f);
		Get<Renderer>("Sign").enabled = false;
		Run("frame");
		Assert.Equal("Go", shadow.GetComponent<TextMesh>().text);
		Assert.Equal(new Color(0, 0, 0, 0.5f), shadow.renderer.material.color);
		Assert.False(shadow.renderer.enabled);
		Run("set Sign.Shadow3DText.enabled false");
		Assert.False(shadow.gameObject.active);
	}

	[Fact]
	public void AnimationEventHelpersDoWhatTheirEventsAsk() {
		// PlayClip with 0 and then 5 must leave exactly one one-shot.
		Run("send SoundPlayer PlaySoundWithClip 1");
		Assert.Equal("slam", Get<AudioSource>("SoundPlayer").clip.name);
		Run("send SoundPlayer PingPongAudio -1");
		Assert.False(Get<AudioSource>("SoundPlayer").isPlaying);
		Run("send SoundPlayer PlayClip 0", "send SoundPlayer PlayClip 5");
		Assert.Single(Get<AudioSource>("SoundPlayer").oneShots);
		Run("send Sparks StartEmission");
		Assert.True(Get<ParticleSystem>("Sparks").isPlaying);
		Run("send Sparks StopEmission", "send Roller StartRoll", "send Debris SelfDestruct");
		Assert.False(Get<ParticleSystem>("Sparks").isPlaying);
		Assert.True(Get<Animation>("Roller").isPlaying);
		Assert.Null(Host.Find("Debris"));
	}

	[Fact]
	public void TimedAnimationHelpersKeepTheirSchedule() {
		// Swinger starts idle while pusher and its audio play. The Water offset stays 0 for 15
		// frames, then steps to 0.25 on the next one. Each Escape press toggles Swinger's audio
		// off and then on.
		Animation swing = Get<Animation>("Swinger"), push = Get<Animation>("pusher");
		Assert.False(swing.isPlaying);
		Assert.True(push.isPlaying);
		Assert.True(Get<AudioSource>("pusher").isPlaying);
		Run("frame 15");
		Assert.Equal(0f, Get<Renderer>("Water").material.mainTextureOffset.y);
		Run("frame");
		Assert.Equal(0.25f, Get<Renderer>("Water").material.mainTextureOffset.y);
		Run("frame 40");
		Assert.True(swing.isPlaying);
		Assert.InRange(swing["swing"].time, 0.5f, 0.7f);
		Assert.False(push.isPlaying);
		Assert.False(Get<AudioSource>("pusher").isPlaying);
		Run("frame 110");
		Assert.True(push.isPlaying);
		Run("key Escape", "frame");
		Assert.False(Get<AudioSource>("Swinger").isPlaying);
		Run("key Escape", "frame");
		Assert.True(Get<AudioSource>("Swinger").isPlaying);
	}

	[Fact]
	public void FollowersAndLocksKeepTheirPlace() {
		// Follower and Audio_Listener must take the ball's position, while Background stays at the
		// origin despite being moved. After loading mainmenu, the listener must sit on the camera.
		Run("move Ball 4 0.5 4", "move Background 1 1 1");
		Assert.Equal(new Vector3(4, 0.5f, 4), Get<Transform>("Follower").position);
		Assert.Equal(new Vector3(4, 0.5f, 4), Get<Transform>("Audio_Listener").position);
		Assert.Equal(Vector3.zero, Get<Transform>("Background").position);
		Assert.Equal(TransparencySortMode.Orthographic, Get<Camera>("Main_Camera").transparencySortMode);
		Load("mainmenu");
		Assert.Equal(Get<Transform>("Main_Camera").position, Get<Transform>("Audio_Listener").position);
	}

	[Fact]
	public void CountersCountSecretsAndDeathsWhileAnalyticsAreOn() {
		// Two SecretFound messages must count two, while a ball death leaves deathsBeforeQuit at
		// 0.
		Run("send Main SecretFound", "send Main SecretFound");
		Assert.Equal(2, Game.CurrentPlayer.secretsFound);
		Get<Ball>("Ball").Die();
		Assert.Equal(0, AnalyticCounters.Singleton.deathsBeforeQuit);
	}
}
