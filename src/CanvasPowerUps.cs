/*
 * On Start, fires the start-game event once and then destroys this component, so the event cannot
 * fire again from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CanvasPowerUps : MonoBehaviour
{	
	public GetBoughtPowers getBoughtPowers;

	[SerializeField] private UnityEvent startGameEvent = new UnityEvent();

	void Start ()
	{
		StartGame();
	}

	public void StartGame ()
	{
		startGameEvent.Invoke();
		Destroy (this);
	}
	
}
