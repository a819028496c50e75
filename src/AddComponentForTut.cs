/*
 * Attaches DoneTutorialStep to a target; if the target is active, that component's enabling
 * reports a finished tutorial step.
 */
using UnityEngine;

public class AddComponentForTut : MonoBehaviour {
	

	public void AddComponentToObject(GameObject target)
	{
		target.AddComponent<DoneTutorialStep>();
	}
}
