/*
 * Each time it is enabled, reports one finished step to the TutorialManager on the scene object
 * named "Tutorial Manager". If that object or component is absent, the lookup error is caught and
 * nothing is reported.
 */
using UnityEngine;

public class DoneTutorialStep : MonoBehaviour {

	public TutorialManager tutManager;

	void Awake () 
	{
		try {
			tutManager = GameObject.Find("Tutorial Manager").GetComponent<TutorialManager>();
		}
		catch 
		{
			
		}
	}

	void OnEnable ()
	{
		if (tutManager)
		{
			tutManager.DoneStep();
		}
	}

}
