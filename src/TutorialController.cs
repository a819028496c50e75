/*
 * Changes a target's place among its siblings, which for UI sets its draw order. This lets
 * tutorial steps bring an element in front of or behind others.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

	public Transform targetObject;


	public void SetTargetAsLastSibling ()
	{
		targetObject.SetAsLastSibling();
	}

	public void SetTargetAsFirstSibling ()
	{
		targetObject.SetAsFirstSibling();
	}

	public void SetTargetSiblingIndex (int index)
	{
		targetObject.SetSiblingIndex(index);
	}

	public void SetTargetAsLastSiblingOfGrand ()
	{
		// Setting parent keeps the world position but can change local scale, which is then reset
		// to 1.
		targetObject.parent = targetObject.parent.parent;
		
		targetObject.SetAsLastSibling();

		targetObject.localScale = Vector3.one;
	}

}
