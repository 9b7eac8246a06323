/*
 * Stops a fast rigidbody from passing through thin colliders. When a physics step moves it farther
 * than its smallest collider half-extent, it ray casts along that move from the previous position.
 * Portals on the path are told of the attempt when the object is a Ball. Triggers receive enter,
 * stay and exit messages. The first solid hit pulls the body back in front of it. Reset must be
 * called after a teleport so the jump is not treated as movement.
 */
using UnityEngine;

public class BallDontGoThrough : MonoBehaviour {

    public float skinWidth = 0.1f; //probably doesn't need to be changed

    private float minimumExtent;
    private float partialExtent;
    private float sqrMinimumExtent;
    private Vector3 previousPosition;
    private Rigidbody myRigidbody;
	
	public LayerMask layerMask = 0;
	
    //initialize values
    void Start()
    {
        myRigidbody = rigidbody;

        previousPosition = myRigidbody.position;
        // For a sphere of radius 0.5 this is 0.5, giving partialExtent 0.45 with skinWidth 0.1.
        // The check then fires for moves over 0.5 units per step (squared 0.25).
        minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z);
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }

    void FixedUpdate()
    {
        //have we moved more than our minimum extent?
        Vector3 movementThisStep = myRigidbody.position - previousPosition;
        float movementSqrMagnitude = movementThisStep.sqrMagnitude;

        if (movementSqrMagnitude > sqrMinimumExtent)
        {
            float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
            // layerMask selects which layers the ray sees; the default 0 hits none.
            RaycastHit[] hits = Physics.RaycastAll(previousPosition, movementThisStep, movementMagnitude, layerMask.value);
			// Nearest first, so the first wall stops the ball and nothing behind it is met.
			System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			
			foreach (RaycastHit hit in hits) 
			{
				Debug.Log("BallDontGoThrough: " + hit.collider.name);
				
				Portal portal = hit.collider.GetComponent<Portal>();
				if (portal && GetComponent<Ball>())
				{
					portal.BallTriedToSlipThrough(previousPosition);
				}
				else if (hit.collider.isTrigger)
				{
                	// Triggers passed over in one step still receive their three callbacks in
                	// order, as if the body had crossed them.
                	hit.collider.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
					hit.collider.SendMessage("OnTriggerStay", collider, SendMessageOptions.DontRequireReceiver);
					hit.collider.SendMessage("OnTriggerExit", collider, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					//set the new position
					myRigidbody.position = hit.point - (movementThisStep / movementMagnitude) * partialExtent;
					// Only the first solid collider is used. The body is placed partialExtent back
					// from the hit along the move: a hit 2 units out with partialExtent 0.45
					// leaves it 1.55 units along.
					break;
				}
			}
        }

        // Recorded after any correction, so the next step measures from where the body actually
        // is.
        previousPosition = myRigidbody.position;
    }
	
	public void Reset()
	{
		previousPosition = myRigidbody.position;
	}
}
