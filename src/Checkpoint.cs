/*
 * Activates a checkpoint when the player, or a child of it, collides with or enters it. If the
 * ball's saved checkpoint differs from this position plus offset, it shows localized text, tints
 * the renderer, turns the torch green, saves the checkpoint and plays the sound there.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	public GameObject torch;
	public Torch torchComponent;
    public AudioClip sound;
    private Color checkedPointColor = new Color(221f / 255f, 1f, 0.8711111f, 1f);
    public Vector3 offset = new Vector3(0, 1.5f, 0);
   
    public float soundVolume = 0.9f;
    
	void Start() {
		// Without a torch, an inspector-set torchComponent is kept.
		if (torch) {
			torchComponent = torch.GetComponent<Torch>();
		}
	}

    void OnCollisionEnter(Collision collision) {
        CollisionOrTriggerEntered(collision.collider);
    }

    void OnTriggerEnter(Collider collider) {
        CollisionOrTriggerEntered(collider);
    }

    void CollisionOrTriggerEntered(Collider otherCollider) {
        if (otherCollider.tag == "Player" ||
        (otherCollider.transform.parent && otherCollider.transform.parent.tag == "Player")) {
            // Comparing against the saved position stops the effects from repeating when the same
            // checkpoint is touched again.
            if (Game.Singleton.GetBall().GetCheckpointPosition() !=
            transform.position + offset) {
                Texts.ShowTextAt(Loc.Str("checkpoint"),
                transform.position, 2f);
                if (renderer) {
                    renderer.material.color = checkedPointColor;
                }
                if (torchComponent) {
                	torchComponent.SetGreen();
                }
                Game.Singleton.GetBall().SetCheckpoint(transform, offset);
                if (sound) {
                    AudioSource.PlayClipAtPoint(sound, transform.position + offset, soundVolume);
                }
            }
        }
    }
}
