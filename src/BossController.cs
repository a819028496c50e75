/*
 * Holds the animator, the transform and the hero target that each boss uses. Update only turns the
 * boss toward the hero. LookAtTarget compares local x and rewrites the scale only when the facing
 * must flip. RangeToTarget is the absolute gap on local x; a boss at 8 and a hero at 5 are 3
 * apart.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
	public int damage;
	public float moveSpeed;
	public float knockOffMoveSpeed;

	protected Animator anim;
	protected Transform trans;
	protected Transform target;
	
	public bool attackAble;
	public AIState aiState;
	protected Vector3 facingLeft = new Vector3(-1, 1, 1);

	protected virtual void Awake()
	{
		anim = GetComponent<Animator>();
		trans = transform;
		target = HeroController.instance.transform;
	}

	protected void AppearPosition()
	{
		trans.localPosition = new Vector3(14, 0.15f, 0.15f);
	}

	protected virtual void Update()
	{
		LookAtTarget();
	}

	protected void LookAtTarget()
	{
		if (target.localPosition.x < trans.localPosition.x)
		{
			if (trans.localScale.x > 0)
			{
				FacingLeft(true);
			}
		}
		else
		{
			if (trans.localScale.x < 0)
			{
				FacingLeft(false);
			}
		}
	}

	protected void FacingLeft(bool left)
	{
		switch (left)
		{
			case false:
				trans.localScale = Vector3.one;
				break;

			case true:
				trans.localScale = facingLeft;
				break;
		}
	}

	protected float RangeToTarget()
	{
		return trans.localPosition.x > target.localPosition.x ? (trans.localPosition.x - target.localPosition.x) : (target.localPosition.x - trans.localPosition.x);
	}

	protected void DisableThisObject()
	{
		gameObject.SetActive(false);
	}
}
