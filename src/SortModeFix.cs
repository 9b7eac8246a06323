/*
 * Sets this camera to sort transparent objects orthographically on start.
 */
using UnityEngine;

public class SortModeFix : MonoBehaviour {
	
	void Start() {
		camera.transparencySortMode =  
			TransparencySortMode.Orthographic;
	}
}
