/*
 * Models an ice wall that loses one health per trigger contact and shakes. It breaks when health
 * reaches zero or after existTime seconds, and both paths play DIE, clear isExist and raise
 * walkBroke. isExist becomes true only through EnableBox2D, and DisableObject switches the wall
 * off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class IceWall : MonoBehaviour
{
	public int maxHealth;

	public int currentHealth;

	public int existTime;

	public bool isExist;

	private Animator anim;

	[SerializeField]
	private UnityEvent walkBroke = new UnityEvent();

	[SerializeField]
	private UnityEvent activeEvent = new UnityEvent();

	private void Awake()
	{
		anim = GetComponent<Animator>();
	}

	private void OnEnable()
	{
		currentHealth = maxHealth;
		StartCoroutine(DisableObj());
	}

	private void OnTriggerEnter2D()
	{
		currentHealth--;
		// Health past zero goes negative without breaking the wall again.
		if (currentHealth == 0)
		{
			anim.SetTrigger(HashIDs.hashID.DIE);
			isExist = false;
			walkBroke.Invoke();
		}
		else
		{
			iTween.ShakePosition(gameObject, new Vector3(0.1f, 0f, 0f), 0.2f);
		}
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator DisableObj()
	{
		yield return new WaitForSeconds(existTime);
		anim.SetTrigger(HashIDs.hashID.DIE);
		isExist = false;
		walkBroke.Invoke();
	}

	private void DisableObject()
	{
		gameObject.SetActive(false);
	}

	private void EnableBox2D()
	{
		isExist = true;
		activeEvent.Invoke();
	}
}
