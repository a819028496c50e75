/*
 * Bridges a popup's Animator and its UnityEvents. OpenPopUp and ClosePopUp set triggers whose
 * names must match the Animator's parameters. The other three public methods each just invoke one
 * event, so whatever calls them at a point in the animation notifies the listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class PopUpAnimationEvent : MonoBehaviour
{

	private Animator anim;

	public UnityEvent closeEvent = new UnityEvent();
	
	public UnityEvent doneOpenEvent = new UnityEvent();

	public UnityEvent doneExpandEvent = new UnityEvent();

	void Awake ()
	{
		anim = GetComponent<Animator>();
	}

	public void OpenPopUp ()
	{
		anim.SetTrigger("Open Pop Up");
	}

	public void ClosePopUp ()
	{
		anim.SetTrigger("Close Pop Up");
	}

	public void OnClosePopUp ()
	{
		closeEvent.Invoke();
	}

	public void InvokeDoneOpenEvent ()
	{
		doneOpenEvent.Invoke();
	}

	public void DoneExpandPanel ()
	{
		doneExpandEvent.Invoke();
	}
}
