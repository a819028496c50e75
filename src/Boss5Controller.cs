/*
 * Runs the fifth boss on top of BossController. Update handles the entrance, idle, chase and
 * knock-off movement. It returns early during attacks and knock-off, so only the other states
 * reach base.Update and turn to face the hero. nextAtk picks the next move. IdleState and
 * ChaseState compare RangeToTarget with attackRange.x, the close range, and attackRange.y, the far
 * range, to start that move, chase, or blink in with attack 5. Attack clears attackAble for a
 * cooldown and redraws nextAtk. The remaining methods spawn wind-blade, thunder and blink effects,
 * play sounds, and set aiState to end the entrance or a knock-off.
 */
using UnityEngine;
using System.Collections;

public class Boss5Controller : BossController
{
	public GameObject bossHit125;
	public Vector2 delayAttack;
	public Vector2 attackRange;
	public int nextAtk;
	public Transform windBlade;
	public Transform[] tThunder;
	public Transform flashStart;
	public Transform flashEnd;

	protected override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		// The first move is always attack 3.
		nextAtk = 3;
		GameController.instance.bossName.text = "KIL’JAEDEN";
		aiState = AIState.ACCOST;
		anim.SetTrigger(HashIDs.hashID.MOVE);
	}

	protected override void Update()
	{
		switch (aiState)
		{
			case AIState.IDLE:
				IdleState();
				break;

			case AIState.CHASE:
				ChaseState();
				break;

			case AIState.ACCOST:
				trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
				// The entrance walks the way the boss faces until local x drops below 8. It then
				// waits in EMPTY for the appear animation; StartCombat ends that wait by setting
				// IDLE.
				if (trans.localPosition.x < 8)
				{
					aiState = AIState.EMPTY;
					anim.SetTrigger(HashIDs.hashID.APPEAR);
				}
				return;

			// Returning skips base.Update, so the boss keeps its facing for the whole attack.
			case AIState.ATTACK1:
				return;

			case AIState.ATTACK2:
				return;

			case AIState.ATTACK3:
				return;

			case AIState.ATTACK4:
				return;

			case AIState.ATTACK5:
				return;

			case AIState.DIE:
				break;

			case AIState.KNOCKOFF:
				KnockOffState();
				return;
			
			case AIState.EMPTY:

				break;
		}
		base.Update();
	}

	void IdleState()
	{
		if (attackAble)
		{
			switch (nextAtk)
			{
				case 1:
				case 2:
					// Both 1 and 2 start attack 1 here. ChaseState, by contrast, passes nextAtk
					// through.
					if (RangeToTarget() <= attackRange.x)
					{
						StartCoroutine(Attack(1));
					}
					else
					{
						anim.SetTrigger(HashIDs.hashID.MOVE);
						aiState = AIState.CHASE;
					}
					break;

				case 3:
					// With attackRange.y = 6, a distance of 5 starts attack 3, 7 chases and 10
					// blinks in with attack 5.
					if (RangeToTarget() <= attackRange.y)
					{
						StartCoroutine(Attack(3));
					}
					else if (RangeToTarget() > attackRange.y && RangeToTarget() < attackRange.y + 3)
					{
						anim.SetTrigger(HashIDs.hashID.MOVE);
						aiState = AIState.CHASE;
					}
					else
					{
						StartCoroutine(Attack(5));
					}
					break;
				
				case 4:
					// Attack 4 fires at any distance.
					StartCoroutine(Attack(4));
					break;
			}
		}
		else
		{
			// While cooling down, the boss only chases when more than 1 unit beyond its range.
			switch (nextAtk)
			{
				case 1:
				case 2:
					if (RangeToTarget() > attackRange.x + 1)
					{
						anim.SetTrigger(HashIDs.hashID.MOVE);
						aiState = AIState.CHASE;
					}
					break;

				case 3:
					if (RangeToTarget() > attackRange.y + 1)
					{
						anim.SetTrigger(HashIDs.hashID.MOVE);
						aiState = AIState.CHASE;
					}
					break;

				case 4:
					if (RangeToTarget() > attackRange.y + 1)
					{
						anim.SetTrigger(HashIDs.hashID.MOVE);
						aiState = AIState.CHASE;
					}
					break;
			}
		}
	}

	void ChaseState()
	{
		trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);

		if (attackAble)
		{
			switch (nextAtk)
			{
				case 1:
				case 2:
					// Attacks fire 0.5 inside the range so they don't trigger right at its edge.
					// If the hero is beyond the far range, the boss blinks with attack 5 instead.
					if (RangeToTarget() < attackRange.x - 0.5f)
					{
						StartCoroutine(Attack(nextAtk));
					}
					else if (RangeToTarget() > attackRange.y)
					{
						StartCoroutine(Attack(5));
					}
					break;

				case 3:
					if (RangeToTarget() < attackRange.y - 0.5f)
					{
						StartCoroutine(Attack(3));
					}
					else if (RangeToTarget() > attackRange.y + 3)
					{
						StartCoroutine(Attack(5));
					}
					break;

				case 4:
					if (RangeToTarget() < attackRange.y + 3)
					{
						StartCoroutine(Attack(4));
					}
					break;
			}
		}
		
		else
		{
			// While cooling down, the boss stops chasing once well inside its range.
			switch (nextAtk)
			{
				case 1:
				case 2:
					if (RangeToTarget() < attackRange.x - 1f)
					{
						anim.SetTrigger(HashIDs.hashID.IDLE);
						aiState = AIState.IDLE;
					}
					break;

				case 3:
					if (RangeToTarget() < attackRange.y - 2)
					{
						anim.SetTrigger(HashIDs.hashID.IDLE);
						aiState = AIState.IDLE;
					}
					break;

				case 4:
					if (RangeToTarget() < attackRange.y + 1)
					{
						anim.SetTrigger(HashIDs.hashID.IDLE);
						aiState = AIState.IDLE;
					}
					break;
			}
		}
	}

	void KnockOffState()
	{
		trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
	}

	IEnumerator Attack(int atkNumber)
	{
		attackAble = false;
		// The integer Range excludes 5, so the next move is drawn from 1 to 4 before the current
		// one plays.
		nextAtk = Random.Range(1, 5);

		switch (atkNumber)
		{
			case 1:
				anim.SetTrigger(HashIDs.hashID.ATK1);
				aiState = AIState.ATTACK1;
				yield return new WaitForSeconds(Random.Range(2f, 3f));
				// This runs after the wait even if a knock-off has changed aiState in the
				// meantime.
				attackAble = true;
				break;

			case 2:
				anim.SetTrigger(HashIDs.hashID.ATK2);
				aiState = AIState.ATTACK2;
				yield return new WaitForSeconds(Random.Range(2f, 3f));
				attackAble = true;
				break;

			case 3:
				anim.SetTrigger(HashIDs.hashID.ATK3);
				aiState = AIState.ATTACK3;
				yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
				attackAble = true;
				break;

			case 4:
				anim.SetTrigger(HashIDs.hashID.ATK4);
				aiState = AIState.ATTACK4;
				yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
				attackAble = true;
				break;

			case 5:
				anim.SetTrigger(HashIDs.hashID.ATK5);
				aiState = AIState.ATTACK5;
				MakeBlink1Sound();
				yield return new WaitForSeconds(Random.Range(2f, 3f));
				attackAble = true;
				break;
		}
	}

	void ToIdleState()
	{
		anim.SetTrigger(HashIDs.hashID.IDLE);
		aiState = AIState.IDLE;
	}

	void ChanceToAtk2()
	{
		// Random.Range(1, 101) yields 1 to 100, and 74 of those are below 75. That gives a 74%
		// chance to chain into attack 2 when close.
		if (RangeToTarget() < attackRange.x && Random.Range(1, 101) < 75)
		{
			anim.SetTrigger(HashIDs.hashID.ATK2);
		}
	}

	void WindBlade()
	{
		windBlade.localScale = trans.localScale;
		// Spawns one unit ahead in the boss's facing direction. The copied scale makes the blade
		// face the same way.
		windBlade.localPosition = trans.localPosition + (trans.localScale.x > 0 ? Vector3.right : Vector3.left);
		windBlade.gameObject.SetActive(true);
	}

	IEnumerator InvokeThunder()
	{
		// The first bolt lands on the hero. Each later bolt is 0.35 s after the last, offset from
		// it by a random 1 to 2 units times i along the hero's facing. So bolt 1 is 1–2 units past
		// bolt 0 and bolt 2 is 2–4 units past bolt 1, and the gaps widen.
		tThunder[0].localPosition = target.localPosition;
		tThunder[0].gameObject.SetActive(true);

		for (int i=1; i<tThunder.Length; i++)
		{
			yield return new WaitForSeconds(0.35f);
			
			tThunder[i].localPosition = tThunder[i-1].localPosition + new Vector3(Random.Range(1f, 2f) * i * target.localScale.x, 0, 0);
			tThunder[i].gameObject.SetActive(true);
		}
	}

	void EnableBossHit125()
	{
		bossHit125.SetActive(true);
	}

	void DisableBossHit125()
	{
		bossHit125.SetActive(false);
	}

	void Flash()
	{
		// Leaves the start effect at the old spot, then jumps 2.5 units past the hero on the far
		// side. The boss re-faces the hero before the end effect is placed.
		flashStart.localPosition = new Vector3(trans.localPosition.x, flashStart.localPosition.y, 0);
		flashStart.gameObject.SetActive(true);

		if (target.localPosition.x > trans.localPosition.x)
		{
			trans.localPosition = new Vector3(target.localPosition.x + 2.5f, trans.localPosition.y, trans.localPosition.z);
		}
		else
		{
			trans.localPosition = new Vector3(target.localPosition.x - 2.5f, trans.localPosition.y, trans.localPosition.z);
		}

		LookAtTarget();

		flashEnd.localPosition = new Vector3(trans.localPosition.x, flashEnd.localPosition.y, 0);
		flashEnd.gameObject.SetActive(true);

		MakeBlink2Sound();
	}

	public void AnimationHitEvent()
	{
		if (HeroController.instance.StrikeHit)
		{
			StartCoroutine(KnockOff());
		}
	}

	IEnumerator KnockOff()
	{
		// Only the listed states can be knocked back. During attacks 1–4, DIE, EMPTY or an ongoing
		// knock-off, the hit is ignored. Otherwise the boss slides back for 0.15 s and then
		// returns to IDLE.
		switch (aiState)
		{
			case AIState.ATTACK5:
			case AIState.BACKWARD:
			case AIState.ACCOST:
			case AIState.BUFF:
			case AIState.IDLE:
			case AIState.CHASE:
				aiState = AIState.KNOCKOFF;
				break;

			default:
				yield break;
		}

		yield return new WaitForSeconds(0.15f);

		aiState = AIState.IDLE;
		anim.SetTrigger(HashIDs.hashID.IDLE);
	}

	public void AnimationDieEvent()
	{
		anim.SetTrigger(HashIDs.hashID.DIE);
		aiState = AIState.DIE;
		// Reports boss 5 and its local x.
		GameController.instance.BossKilled(5, trans.localPosition.x);
	}

	void MakeBlink1Sound()
	{
		GameController.instance.soundManager.MakeBlink1Sound();
	}

	void MakeBlink2Sound()
	{
		GameController.instance.soundManager.MakeBlink2Sound();
	}

	public void MakeLightningSound()
	{
		GameController.instance.soundManager.MakeBoss5LightningSound();
	}

	public void MakeBossAppearSound()
	{
		GameController.instance.soundManager.MakeBossAppearSound(5);
	}

	void StartCombat()
	{
		aiState = AIState.IDLE;
		anim.SetTrigger(HashIDs.hashID.IDLE);
		GameController.instance.StartCombat();
	}
}
