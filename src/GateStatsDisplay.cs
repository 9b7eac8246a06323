/*
 * Sets up a level-selection gate's display from the player's saved progress. On Start it reads the
 * sibling Portal. In the level selection it names the target level and opens the gate when the
 * prerequisite level is empty or completed; lite builds also need openIfLite. It colors the twirl
 * by completion and shows stars, time and coins only for completed levels. Opening either plays
 * gateroll at once or, when the player just came from the prerequisite level, waits nextShowDelay
 * in Update before revealing the gate. Outside the level selection the display deactivates itself.
 */
using UnityEngine;

public class GateStatsDisplay : MonoBehaviour {
	public GameObject[] stars;
	public TextMesh timeText;
	public TextMesh coinsText;
	public TextMesh nameText;
	public GameObject twirl;

	public ParticleSystem gateBurstEffect;
	public Collider passTrigger;
	public float nextShowDelay = 0.5f;
	/// <summary>
	/// Counts up while a delayed reveal is pending; -1 means none.
	/// </summary>
	private float nextShowTimer = -1;
	
	
	public Material notCompletedMaterial;
	public Material completedMaterial;
	public string openedWhenCompletedLevel;
	public bool openIfLite;
	public ParticleAnimator openEffect;
	public Color[] notCompletedOEColorAnimation;
	public Color[] completedOEColorAnimation;
    private string changesToLevel;
	
	private Transform myTransform;
	private AudioSource myAudio;
	
	void Start() {
		myTransform = this.transform;
		myAudio = this.audio;
		Game.LevelStats s;
	
		bool open = false;
		bool levelCompleted = false;
        
        // We don't ever want to show any status if this isn't enabled
        Level gateLevel = transform.parent.GetComponentInChildren<Portal>().level;
        // A Portal must exist among the parent's children; its Level decides whether anything
        // shows.
        if (gateLevel && gateLevel.isLevelSelectionLevel) {

            
            changesToLevel = transform.parent.GetComponentInChildren<Portal>().changesToLevel;
			
			nameText.text = changesToLevel;
			
			if(openedWhenCompletedLevel == string.Empty || 
			(Game.Singleton.HasLevelBeenCompletedByCurrentPlayer(openedWhenCompletedLevel) 
			&& (!Game.Singleton.lite || openIfLite))) {
				open = true;
				
				passTrigger.enabled = true;
				
				twirl.active = true;
				
				if (Game.Singleton.HasLevelBeenCompletedByCurrentPlayer(changesToLevel)) {
					levelCompleted = true;
					twirl.renderer.material = completedMaterial;
					openEffect.colorAnimation = completedOEColorAnimation;
				} else {
					twirl.renderer.material = notCompletedMaterial;
					openEffect.colorAnimation = notCompletedOEColorAnimation;
				}
			} else {
				passTrigger.enabled = false;
				
				twirl.SetActiveRecursively(false);
			}
			
			
			if (levelCompleted) {
				
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).gameObject.active = true;
				}
				s = Game.Singleton.StatsByCurrentPlayer(changesToLevel);
				
				for (int i = 0; i < stars.Length; i++) {
					// E.g. s.stars 2 shows stars[0] and stars[1] and hides the rest.
					stars[i].active = i < s.stars;
				}
				timeText.text = LevelEndScreen.TimeToString(s.time);
				// Reads like 7/10: collected coins over the level's total.
				coinsText.text = s.coinsCollected.Count.ToString() + "/" + s.totalCoinsInLevel.ToString();
			} else {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).gameObject.active = false;
				}
					// Only the level name stays visible for uncompleted levels.
					nameText.gameObject.active = true;
			}
			
			// Arriving from the level that unlocks this gate hides the twirl and starts the
			// delayed reveal instead of the roll.
			if (open && !levelCompleted && openedWhenCompletedLevel == Game.Singleton.PreviousLevelName) {
                nextShowTimer = 0;
				twirl.active = false;
            } else if (open) {
				transform.parent.GetComponentInChildren<Animation>().Play("gateroll");
			}
		} else {
			gameObject.SetActiveRecursively(false);
			if (transform.parent.GetComponentInChildren<Animation>()) {
				transform.parent.GetComponentInChildren<Animation>().Play("gateroll");
			}
		}
	}
	
	void Update() {
        // Faces world forward, undoing any parent rotation.
        myTransform.LookAt(myTransform.position + Vector3.forward, Vector3.up);
        
        if (nextShowTimer >= 0) {
            nextShowTimer += Time.deltaTime;           
            if (nextShowTimer >= nextShowDelay) {
				myAudio.Play();
                twirl.active = true;
                transform.parent.GetComponentInChildren<Animation>().Play("gate_open");
                EventIndicatorSystem.Singleton.ShowIndicator(twirl.transform.position);
                gateBurstEffect.Play(); 
                nextShowTimer = -1;
            }
        }
        
        // Sound hacks, stop playing audio if timescale is zero
         if (Time.timeScale == 0.000001f) {
            if (twirl.audio && twirl.audio.isPlaying && twirl.active)
                twirl.audio.Stop();
        } else {
            if (twirl.audio && !twirl.audio.isPlaying && twirl.active)
                twirl.audio.Play();    
        }
        
	}
}
