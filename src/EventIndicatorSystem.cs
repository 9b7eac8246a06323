/*
 * Persists across scene loads and spawns indicators at the ball. Before spawning, every existing
 * object tagged EventIndicator gets the old arrow and timer textures and has its sound stopped, so
 * only the newest indicator shows the normal look and plays audio. The one-argument overload uses
 * defaultShowingTime with time 0, so no timer appears.
 */
using UnityEngine;

public class EventIndicatorSystem : MonoBehaviour 
{
	public EventIndicator indicatorPrefab;
	public Texture2D oldTimerTex;
	public Texture2D oldTimerArrowTex;
	public Texture2D oldArrowTex;
	public float defaultShowingTime = 15f;
	
	static EventIndicatorSystem singleton = null;
	public static EventIndicatorSystem Singleton	{
		get { return singleton; }
	}
	
	void Awake()	{		
		DontDestroyOnLoad(gameObject);
		singleton = this;
	}
	
	public void ShowIndicator(Vector3 pointedPoint) {
        ShowIndicator(pointedPoint, defaultShowingTime);
	}
	
	public void ShowIndicator(Vector3 pointedPoint, float showingTime, float time = 0, bool showTimer = true, bool showArrow = true) {
		GameObject[] indicators = GameObject.FindGameObjectsWithTag("EventIndicator");
		foreach(GameObject indicator in indicators) 
		{
			EventIndicator eventIndicator = indicator.GetComponent<EventIndicator>();
			eventIndicator.arrow.renderer.material.mainTexture = oldArrowTex;
			eventIndicator.timer.renderer.material.mainTexture = oldTimerTex;
			eventIndicator.timerArrow.renderer.material.mainTexture = oldTimerArrowTex;
			
			if (eventIndicator.audio) {
				eventIndicator.audio.Stop();
			}
		}
		
		// The fields are set right after Instantiate and before the new indicator's Start runs,
		// which reads them.
		GameObject obj = Instantiate(indicatorPrefab.gameObject, Game.Singleton.GetBall().transform.position, Quaternion.identity) as GameObject;
		EventIndicator eventInd = obj.GetComponent<EventIndicator>();
		eventInd.pointedPoint = pointedPoint;
		eventInd.showingTimer = showingTime;
		eventInd.time = time;
		eventInd.showArrow = showArrow;
		eventInd.showTimer = showTimer;
	}
	
}
