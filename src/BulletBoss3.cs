/*
 * Launches a third-boss bullet from the boss's fire point, mirrored by its facing, with vertical
 * speed speedY0. NemXien moves it until y drops below 0, then the component turns itself off and
 * plays ATK1.
 */
using UnityEngine;
using UnityEngine.Events;

public class BulletBoss3 : NemXien
{
	public Transform boss3Trans;

	private Animator anim;

	protected override void Awake()
	{
		base.Awake();
		anim = GetComponent<Animator>();
	}

	protected override void Update()
	{
		if (trans.localPosition.y < 0f)
		{
			HitGround();
		}
		else
		{
			base.Update();
		}
	}

	private void OnEnable()
	{
		currentSpeedY = speedY0;
		trans.localScale = boss3Trans.localScale;
		trans.localPosition = boss3Trans.localPosition + new Vector3(firePosition.x * boss3Trans.localScale.x, firePosition.y, 0f);
	}

	private void DisableObject()
	{
		gameObject.SetActive(false);
		trans.localPosition = boss3Trans.localPosition + firePosition;
		enabled = true;
	}

	public void HitGround()
	{
		enabled = false;
		anim.SetTrigger(HashIDs.hashID.ATK1);
	}
}
