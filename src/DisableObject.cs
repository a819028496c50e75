/*
 * Deactivates its object existTime seconds after each enable, unless onAnimationComplete is set.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour {

	public bool onAnimationComplete;
	public float existTime;

	void OnEnable () {
		if (onAnimationComplete) {
			return;
		}
		Invoke ("DisableObj", existTime);
	}

	void DisableObj () {
		gameObject.SetActive (false);
	}
}
