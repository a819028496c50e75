/*
 * Runs the third boss as a per-frame state machine. It walks in under ACCOST until its x falls
 * below 8, then waits in EMPTY until StartCombat moves it to IDLE. After that it alternates IDLE
 * and CHASE, starting the Attack coroutine when the distance test for nextAtk passes. Each attack
 * sets an attack state, re-rolls nextAtk and re-enables attacking after a delay. Bugs, bullets and
 * explosions come from pooled arrays, mostly by activating the first inactive entry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Boss3Controller : BossController
{
	public GameObject bossHit1;

	public float delayShotBullet;

	public float delayBugFall;

	public GameObject[] bullet;

	public GameObject[] bug1;

	public GameObject[] bug2;

	public GameObject[] bugExplosion;

	public Vector2 delayAttack;

	public int nextAtk;

	public Vector2 attackRange;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		nextAtk = 1;
		GameController.instance.bossName.text = "GIANT TURTLE";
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
			// Movement direction follows the sign of localScale.x; dropping below x 8 ends the
			// walk-in and plays APPEAR.
			trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
			if (trans.localPosition.x < 8f)
			{
				aiState = AIState.EMPTY;
				anim.SetTrigger(HashIDs.hashID.APPEAR);
			}
			return;
		case AIState.ATTACK1:
			return;
		case AIState.ATTACK2:
			return;
		case AIState.ATTACK3:
			return;
		case AIState.DIE:
			return;
		case AIState.KNOCKOFF:
			KnockOffState();
			return;
		case AIState.EMPTY:
			return;
		}
		// Reached only from IDLE, CHASE or a state the switch does not list; every other case
		// returns before the base update.
		base.Update();
	}

	/// <summary>
	/// When ready, the boss strikes if the planned attack is in reach and otherwise chases; attack
	/// 2 has no reach test. On cooldown it resumes chasing only once it drifts out of reach, so
	/// nextAtk 2 with attackRange.y 5 chases beyond 8.
	/// </summary>
	private void IdleState()
	{
		if (attackAble)
		{
			switch (nextAtk)
			{
			case 1:
				if (RangeToTarget() < 1.5f)
				{
					StartCoroutine(Attack(1));
				}
				else
				{
					anim.SetTrigger(HashIDs.hashID.MOVE);
					aiState = AIState.CHASE;
				}
				break;
			case 2:
				StartCoroutine(Attack(2));
				break;
			case 3:
				if (RangeToTarget() <= attackRange.y)
				{
					StartCoroutine(Attack(3));
				}
				else if (RangeToTarget() > attackRange.y)
				{
					anim.SetTrigger(HashIDs.hashID.MOVE);
					aiState = AIState.CHASE;
				}
				break;
			}
			return;
		}
		switch (nextAtk)
		{
		case 1:
			if (RangeToTarget() > attackRange.y)
			{
				anim.SetTrigger(HashIDs.hashID.MOVE);
				aiState = AIState.CHASE;
			}
			break;
		case 2:
			if (RangeToTarget() > attackRange.y + 3f)
			{
				anim.SetTrigger(HashIDs.hashID.MOVE);
				aiState = AIState.CHASE;
			}
			break;
		case 3:
			if (RangeToTarget() > attackRange.y)
			{
				anim.SetTrigger(HashIDs.hashID.MOVE);
				aiState = AIState.CHASE;
			}
			break;
		}
	}

	/// <summary>
	/// Stop points sit below the chase points in IdleState so the two states do not swap every
	/// frame: with nextAtk 3 and attackRange.y 5, idle chases beyond 5 and chase halts below 3.
	/// </summary>
	private void ChaseState()
	{
		trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
		if (attackAble)
		{
			switch (nextAtk)
			{
			case 1:
				if (RangeToTarget() < 4f)
				{
					StartCoroutine(Attack(1));
				}
				break;
			case 2:
				StartCoroutine(Attack(2));
				break;
			case 3:
				if (RangeToTarget() < attackRange.y - 1f)
				{
					StartCoroutine(Attack(3));
				}
				break;
			}
			return;
		}
		switch (nextAtk)
		{
		case 1:
			if (RangeToTarget() < 3f)
			{
				anim.SetTrigger(HashIDs.hashID.IDLE);
				aiState = AIState.IDLE;
			}
			break;
		case 2:
			if (RangeToTarget() < attackRange.y + 3f)
			{
				anim.SetTrigger(HashIDs.hashID.IDLE);
				aiState = AIState.IDLE;
			}
			break;
		case 3:
			if (RangeToTarget() < attackRange.y - 2f)
			{
				anim.SetTrigger(HashIDs.hashID.IDLE);
				aiState = AIState.IDLE;
			}
			break;
		}
	}

	private void KnockOffState()
	{
		trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
	}

	/// <summary>
	/// attackAble is cleared before the first yield, so a caller on the next frame cannot start a
	/// second attack; nothing here moves the boss out of its attack state.
	/// </summary>
	private IEnumerator Attack(int atkNumber)
	{
		switch (atkNumber)
		{
		case 1:
			anim.SetTrigger(HashIDs.hashID.ATK1);
			aiState = AIState.ATTACK1;
			attackAble = false;
			// The int overload excludes the upper bound, giving 1, 2 or 3.
			nextAtk = Random.Range(1, 4);
			yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
			attackAble = true;
			break;
		case 2:
			anim.SetTrigger(HashIDs.hashID.ATK2);
			aiState = AIState.ATTACK2;
			attackAble = false;
			nextAtk = Random.Range(1, 4);
			// Integer overload with bounds 3 and 4, so this wait is always exactly 3 seconds.
			yield return new WaitForSeconds(Random.Range(3, 4));
			attackAble = true;
			break;
		case 3:
			anim.SetTrigger(HashIDs.hashID.ATK3);
			aiState = AIState.ATTACK3;
			attackAble = false;
			nextAtk = Random.Range(1, 4);
			yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
			attackAble = true;
			break;
		}
	}

	private void EnableBossHit()
	{
		bossHit1.SetActive(true);
	}

	private void DisableBossHit()
	{
		bossHit1.SetActive(false);
	}

	/// <summary>
	/// Spawns from bug1, then from bug2 after delayBugFall, then repeats the pair after 0.5 s; each
	/// step activates the first inactive bug and spawns nothing if all are busy.
	/// </summary>
	private IEnumerator Attack2()
	{
		for (int i = 0; i < bug1.Length; i++)
		{
			if (!bug1[i].activeSelf)
			{
				bug1[i].SetActive(true);
				break;
			}
		}
		yield return new WaitForSeconds(delayBugFall);
		for (int j = 0; j < bug2.Length; j++)
		{
			if (!bug2[j].activeSelf)
			{
				bug2[j].SetActive(true);
				break;
			}
		}
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < bug1.Length; i++)
		{
			if (!bug1[i].activeSelf)
			{
				bug1[i].SetActive(true);
				break;
			}
		}
		yield return new WaitForSeconds(delayBugFall);
		for (int k = 0; k < bug2.Length; k++)
		{
			if (!bug2[k].activeSelf)
			{
				bug2[k].SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Turns on every bullet in order, delayShotBullet apart, including any that are already
	/// active.
	/// </summary>
	private IEnumerator Attack3()
	{
		for (int i = 0; i < bullet.Length; i++)
		{
			bullet[i].SetActive(true);
			yield return new WaitForSeconds(delayShotBullet);
		}
	}

	private void ToIdleState()
	{
		anim.SetTrigger(HashIDs.hashID.IDLE);
		aiState = AIState.IDLE;
	}

	public void AnimationHitEvent()
	{
		if (HeroController.instance.StrikeHit)
		{
			StartCoroutine(KnockOff());
		}
	}

	/// <summary>
	/// Only movement states can be interrupted: the boss slides back through KnockOffState for 0.15
	/// s, then returns to IDLE.
	/// </summary>
	private IEnumerator KnockOff()
	{
		switch (aiState)
		{
		case AIState.IDLE:
		case AIState.CHASE:
		case AIState.ACCOST:
		case AIState.BACKWARD:
		case AIState.BUFF:
			aiState = AIState.KNOCKOFF;
			yield return new WaitForSeconds(0.15f);
			aiState = AIState.IDLE;
			anim.SetTrigger(HashIDs.hashID.IDLE);
			break;
		}
	}

	public void AnimationDieEvent()
	{
		anim.SetTrigger(HashIDs.hashID.DIE);
		aiState = AIState.DIE;
		GameController.instance.BossKilled(3, trans.localPosition.x);
	}

	/// <summary>
	/// Called from BugBoss3.OnDisable; reuses the first idle explosion, so none shows when all of
	/// them are playing.
	/// </summary>
	public void ExplosionEffect(Vector3 position)
	{
		for (int i = 0; i < bugExplosion.Length; i++)
		{
			if (!bugExplosion[i].activeSelf)
			{
				bugExplosion[i].transform.localPosition = position;
				bugExplosion[i].SetActive(true);
				break;
			}
		}
	}

	public void MakeBulletSound()
	{
		GameController.instance.soundManager.MakeBoss3BulletSound();
	}

	public void MakeBoss3NormalAttackSound()
	{
		GameController.instance.soundManager.MakeBoss3NormalAttackSound();
	}

	public void MakeBugBangSound()
	{
		GameController.instance.soundManager.MakeBugBoss3Bang();
	}

	private void ShootOnAppear()
	{
	}

	/// <summary>
	/// Ends the EMPTY wait after the entry and tells the game controller the fight has begun.
	/// </summary>
	private void StartCombat()
	{
		aiState = AIState.IDLE;
		anim.SetTrigger(HashIDs.hashID.IDLE);
		GameController.instance.StartCombat();
	}
}
