/*
 * Gives a 3D text mesh a drop shadow by cloning its own GameObject as a child tinted with
 * shadowColor. The child is offset right, down and along local z. Update keeps the clone's text,
 * alpha and visibility in step with the original, and enabling or disabling this component shows
 * or hides the clone.
 */
using UnityEngine;

public class Shadow3DText : MonoBehaviour {
	
	private GameObject shadow;
	private TextMesh shadowTextMesh;
	
	public float shadowXYOffset = 0.2f;
	public float shadowZOffset = 0.1f;
	
	public Color shadowColor = Color.black;
	
	void Start() {
		shadow = Instantiate(gameObject) as GameObject;
		// The clone carries this component too; disabling it there stops the clone from making a
		// shadow of its own.
		shadow.GetComponent<Shadow3DText>().enabled = false;
		shadow.transform.parent = transform;
		Vector3 shadowPos = Vector3.zero;
		shadowPos.x += shadowXYOffset;
		shadowPos.y -= shadowXYOffset;
		shadowPos.z += shadowZOffset;
		shadow.transform.localPosition = shadowPos;
		shadow.transform.localRotation = Quaternion.identity;
		shadow.transform.localScale = Vector3.one;
		
		shadowTextMesh = shadow.GetComponent<TextMesh>();
		renderer.material = new Material(renderer.material);
		renderer.material.shader = Shader.Find("GUI/3DText above shadow");
		shadow.renderer.material.color = shadowColor;
	}
	
	void OnDisable() {
		if(shadow != null) {
			shadow.active = false;
		}
	}
	
	void OnEnable() {
		if(shadow != null) {
			shadow.active = true;
		}
	}
	
	void Update() {
		if(shadowTextMesh.text != GetComponent<TextMesh>().text) {
			shadowTextMesh.text = GetComponent<TextMesh>().text;
		}
		Color shadowCol = shadow.renderer.material.color;
		shadowCol.a = renderer.material.color.a;
		shadow.renderer.material.color = shadowCol;
		shadow.renderer.enabled = renderer.enabled;
	}
}
