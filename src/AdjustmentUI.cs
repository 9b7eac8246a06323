/*
 * Holds one shown flag, false until something sets it.
 */
using UnityEngine;

public class AdjustmentUI : MonoBehaviour {
	public bool shown = false;
}
