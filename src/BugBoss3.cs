/*
 * Moves a bug dropped by the third boss. Each enable places it at the boss's fire point with the
 * boss's facing and starts an existTime self-disable timer. It falls under the NemXien base motion
 * to landingY, then runs and turns around past x ±11.5. Any trigger contact kills it, and
 * disabling resets it to FALL and asks the boss for an explosion 0.4 above it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BugBoss3 : NemXien
{
	public float existTime;

	public float landingY;

	public Transform boss3Trans;

	public BugState bugState;

	public float moveSpeed;

	private Animator anim;

	private Boss3Controller boss3Controller;

	[SerializeField]
	private UnityEvent bugDieEvent = new UnityEvent();

	[SerializeField]
	private UnityEvent bugActived = new UnityEvent();

	[SerializeField]
	private UnityEvent onGround = new UnityEvent();

	protected override void Awake()
	{
		base.Awake();
		anim = GetComponent<Animator>();
		boss3Controller = boss3Trans.GetComponent<Boss3Controller>();
	}

	/// <summary>
	/// base.Update runs only inside FallState; running and dying move the bug here.
	/// </summary>
	protected override void Update()
	{
		switch (bugState)
		{
		case BugState.FALL:
			FallState();
			break;
		case BugState.RUN:
			RunState();
			break;
		case BugState.DIE:
			// A dying bug keeps falling with v += g·dt and y += v·dt + ½g·dt² until it passes
			// below landingY.
			if (trans.localPosition.y >= landingY)
			{
				currentSpeedY += gravity * Time.deltaTime;
				currentPosition = trans.localPosition;
				currentPosition.y += currentSpeedY * Time.deltaTime + 0.5f * gravity * Time.deltaTime * Time.deltaTime;
				trans.localPosition = currentPosition;
			}
			break;
		}
	}

	private void FallState()
	{
		base.Update();
		if (trans.localPosition.y < landingY)
		{
			bugState = BugState.RUN;
			onGround.Invoke();
			// Snapping to landingY keeps every run at the same height.
			trans.localPosition = new Vector3(trans.localPosition.x, landingY, trans.localPosition.z);
		}
	}

	private void RunState()
	{
		trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
		if (trans.localScale.x > 0f)
		{
			if (trans.localPosition.x > 11.5f)
			{
				// Flipping the x scale reverses the direction of Translate; the y and z scales are
				// reset to 1.
				trans.localScale = new Vector3(-trans.localScale.x, 1f, 1f);
			}
		}
		else if (trans.localPosition.x < -11.5f)
		{
			trans.localScale = new Vector3(-trans.localScale.x, 1f, 1f);
		}
	}

	private void OnEnable()
	{
		StartCoroutine(DisableCoroutin());
		anim.SetTrigger(HashIDs.hashID.MOVE);
		trans.localScale = boss3Trans.localScale;
		trans.localPosition = boss3Trans.localPosition + new Vector3(firePosition.x * boss3Trans.localScale.x, firePosition.y, 0f);
		bugActived.Invoke();
	}

	private IEnumerator DisableCoroutin()
	{
		yield return new WaitForSeconds(existTime);
		gameObject.SetActive(false);
	}

	public void OnTriggerEnter2D()
	{
		anim.SetTrigger(HashIDs.hashID.DIE);
		bugState = BugState.DIE;
		bugDieEvent.Invoke();
	}

	private void OnDisable()
	{
		bugState = BugState.FALL;
		currentSpeedY = 0f;
		boss3Controller.ExplosionEffect(new Vector3(trans.localPosition.x, trans.localPosition.y + 0.4f));
		StopAllCoroutines();
	}
}

/// <summary>
/// A bug falls first, then runs at the hero, then dies.
/// </summary>
public enum BugState
{
	FALL, RUN, DIE
}
