using UnityEngine;

/// <summary>
/// Flies through waypoints in groups: steps[p] waypoints per path, then hovers until triggered
/// again.
/// </summary>
public class Batjar : MonoBehaviour {
	public int currentPath = 0;
	public int currentWaypoint = 0;
	public int[] steps;
	int currentStep = 0;
	public Transform[] waypoints;
	public float speed = 0.5f;
	Transform myTransform;
	
	enum State { Flying, Hovering }
	State currentState = State.Hovering;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (currentState == State.Flying) {
			if (Vector3.Distance(myTransform.position,
			waypoints[currentWaypoint].transform.position) < 0.2f) {
				// waypoints must hold sum(steps) entries; a trigger after the last path is ignored,
				// so the bat keeps hovering at its last waypoint.
				if (currentStep < steps[currentPath] - 1) {
					currentWaypoint++;
					currentStep++;
				} else {
					currentStep = 0;
					currentWaypoint++;
					currentPath++;
					Hover();
				}
			} else {
				// Yaw only, so the body stays level while translating in world space.
				myTransform.LookAt(new Vector3(waypoints[currentWaypoint].position.x,
				myTransform.position.y, waypoints[currentWaypoint].position.z));
				Vector3 tgtDir = (waypoints[currentWaypoint].transform.position - 
				myTransform.position).normalized;
				myTransform.Translate(tgtDir * speed * Time.deltaTime, Space.World);
			}
		}
	}
	
	void Hover() {
		animation.Play("batjar_hover");
		currentState = State.Hovering;
	}
	
	public void OnTriggerDown() {
		if (currentPath >= steps.Length) { return; }
		animation.Play("batjar_fly");
		currentState = State.Flying;
	}
}
