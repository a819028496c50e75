/*
 * Runs the fourth boss on the same IDLE, CHASE and attack pattern as the third. The differences
 * are that Attack parks the boss in EMPTY during the animation, and base.Update runs after every
 * state except ACCOST. Extra moves are a blink that lands attackRange.y from the target, fireballs
 * raised through the fireBall event, a staggered sky-stone drop, and ice walls placed beside the
 * hero, which EditHeroClamp turns into movement limits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Boss4Controller : BossController
{
	public int nextAttack;

	public Transform flashEffect;

	public GameObject[] skyStone;

	public IceWall[] iceWall;

	public Vector2 skill3Delay;

	public Vector2 delayAttack;

	public Vector2 attackRange;

	public int flashChance;

	[SerializeField]
	private UnityEvent fireBall = new UnityEvent();

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		// The opening attack is always 2, the one tested against attackRange.y.
		nextAttack = 2;
		GameController.instance.bossName.text = "LICH";
		anim.SetTrigger(HashIDs.hashID.MOVE);
		aiState = AIState.ACCOST;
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
			trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
			if (trans.localPosition.x < 8f)
			{
				aiState = AIState.EMPTY;
				anim.SetTrigger(HashIDs.hashID.APPEAR);
			}
			return;
		case AIState.ATTACK1:
			Attack1State();
			break;
		case AIState.ATTACK2:
			Attack2State();
			break;
		case AIState.ATTACK3:
			Attack3State();
			break;
		case AIState.DIE:
			break;
		case AIState.KNOCKOFF:
			KnockOffState();
			break;
		case AIState.EMPTY:
			break;
		}
		base.Update();
	}

	/// <summary>
	/// Attack 1 is tested against attackRange.x, attack 2 against attackRange.y, and attack 3 fires
	/// at any distance. On cooldown the boss chases only once it is 2 units past that range, and a
	/// planned attack 3 never causes a chase here.
	/// </summary>
	private void IdleState()
	{
		if (attackAble)
		{
			switch (nextAttack)
			{
			case 1:
				if (RangeToTarget() <= attackRange.x)
				{
					StartCoroutine(Attack());
				}
				else
				{
					anim.SetTrigger(HashIDs.hashID.MOVE);
					aiState = AIState.CHASE;
				}
				break;
			case 2:
				if (RangeToTarget() <= attackRange.y)
				{
					StartCoroutine(Attack());
				}
				else
				{
					anim.SetTrigger(HashIDs.hashID.MOVE);
					aiState = AIState.CHASE;
				}
				break;
			case 3:
				StartCoroutine(Attack());
				break;
			}
			return;
		}
		switch (nextAttack)
		{
		case 1:
			if (RangeToTarget() > attackRange.x + 2f)
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
			break;
		case 2:
			if (RangeToTarget() > attackRange.y + 2f)
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
			break;
		}
	}

	/// <summary>
	/// Attacks start a little inside the idle ranges. On cooldown the boss stops below
	/// attackRange.y - 1 whatever is planned, so nextAttack 2 with attackRange.y 6 chases beyond 8
	/// and halts below 5.
	/// </summary>
	private void ChaseState()
	{
		trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
		if (attackAble)
		{
			switch (nextAttack)
			{
			case 1:
				if (RangeToTarget() < attackRange.x - 0.5f)
				{
					StartCoroutine(Attack());
				}
				break;
			case 2:
				if (RangeToTarget() < attackRange.y)
				{
					StartCoroutine(Attack());
				}
				break;
			case 3:
				StartCoroutine(Attack());
				break;
			}
		}
		else if (RangeToTarget() < attackRange.y - 1f)
		{
			aiState = AIState.IDLE;
			anim.SetTrigger(HashIDs.hashID.IDLE);
		}
	}

	private void Attack1State()
	{
	}

	private void Attack2State()
	{
	}

	private void Attack3State()
	{
	}

	private void KnockOffState()
	{
		trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0f, 0f);
	}

	private void FireBall()
	{
		fireBall.Invoke();
	}

	public IEnumerator InvokeSkyStone()
	{
		for (int i = 0; i < skyStone.Length; i++)
		{
			skyStone[i].SetActive(true);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Enters ATTACK3 and puts the first inactive wall at y -0.3, one unit from the hero toward the
	/// midpoint of the hero's current ClampX. With ClampX (-11.5, 11.5) and the hero at -3, the
	/// wall goes to -2. Each skipped active wall costs a fixed-update wait, and with all walls
	/// active none is placed.
	/// </summary>
	public IEnumerator BuildingWall()
	{
		aiState = AIState.ATTACK3;
		for (int i = 0; i < iceWall.Length; i++)
		{
			if (!iceWall[i].gameObject.activeSelf)
			{
				if (target.localPosition.x < (HeroController.instance.ClampX.x + HeroController.instance.ClampX.y) / 2f)
				{
					iceWall[i].transform.localPosition = new Vector3(target.localPosition.x + 1f, -0.3f, 0f);
				}
				else
				{
					iceWall[i].transform.localPosition = new Vector3(target.localPosition.x - 1f, -0.3f, 0f);
				}
				iceWall[i].gameObject.SetActive(true);
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// EMPTY keeps Update from moving or starting attacks while the animation plays. The next
	/// attack is rolled, from 1 to 3, only after the delay, and nothing here leaves EMPTY.
	/// </summary>
	private IEnumerator Attack()
	{
		attackAble = false;
		aiState = AIState.EMPTY;
		switch (nextAttack)
		{
		case 1:
			anim.SetTrigger(HashIDs.hashID.ATK1);
			break;
		case 2:
			anim.SetTrigger(HashIDs.hashID.ATK2);
			break;
		case 3:
			anim.SetTrigger(HashIDs.hashID.ATK3);
			break;
		}
		yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
		nextAttack = Random.Range(1, 4);
		attackAble = true;
	}

	/// <summary>
	/// Leaves the flash effect 1.5 above the old spot and teleports to attackRange.y from the
	/// target, on the side nearer x 0. Past x ±11.5 the boss snaps to the edge with y 0. With
	/// attackRange.y 6, a target at 4 or at -8 puts the boss at -2.
	/// </summary>
	private void Flash()
	{
		flashEffect.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + 1.5f, 0f);
		flashEffect.gameObject.SetActive(true);
		if (target.localPosition.x > 0f)
		{
			trans.localPosition = target.localPosition + Vector3.left * attackRange.y;
			if (trans.localPosition.x < -11.5f)
			{
				trans.localPosition = new Vector3(-11.5f, 0f, 0f);
			}
		}
		else
		{
			trans.localPosition = target.localPosition + Vector3.right * attackRange.y;
			if (trans.localPosition.x > 11.5f)
			{
				trans.localPosition = new Vector3(11.5f, 0f, 0f);
			}
		}
		MakeBlinkSound();
	}

	/// <summary>
	/// Resets the hero's limits to ±11.5. The nearest standing wall at or right of the hero caps
	/// the right limit one unit before it, and the nearest wall left of the hero raises the left
	/// limit one unit past it. Walls at -4 and 3 with the hero at 0 give ClampX (-3, 2).
	/// </summary>
	public void EditHeroClamp()
	{
		HeroController.instance.ClampX = new Vector2(-11.5f, 11.5f);
		for (int i = 0; i < iceWall.Length; i++)
		{
			// Walls not yet solid or already breaking have isExist false and do not limit the
			// hero.
			if (!iceWall[i].gameObject.activeSelf || !iceWall[i].isExist)
			{
				continue;
			}
			if (iceWall[i].transform.localPosition.x >= target.localPosition.x)
			{
				if (iceWall[i].transform.localPosition.x < HeroController.instance.ClampX.y)
				{
					HeroController.instance.ClampX = new Vector2(HeroController.instance.ClampX.x, iceWall[i].transform.localPosition.x - 1f);
				}
			}
			else if (iceWall[i].transform.localPosition.x < target.localPosition.x && iceWall[i].transform.localPosition.x > HeroController.instance.ClampX.x)
			{
				HeroController.instance.ClampX = new Vector2(iceWall[i].transform.localPosition.x + 1f, HeroController.instance.ClampX.y);
			}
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
		else if (aiState == AIState.IDLE)
		{
			// Random.Range(1, 101) yields 1 to 100, so flashChance 30 blinks on about 30 hits in
			// 100.
			if (Random.Range(1, 101) <= flashChance)
			{
				Flash();
			}
		}
	}

	/// <summary>
	/// Only IDLE and CHASE can be interrupted here: the boss slides back for 0.15 s, then returns
	/// to IDLE.
	/// </summary>
	private IEnumerator KnockOff()
	{
		switch (aiState)
		{
		case AIState.IDLE:
		case AIState.CHASE:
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
		GameController.instance.BossKilled(4, trans.localPosition.x);
	}

	public void MakeIceWallCreatedSound()
	{
		GameController.instance.soundManager.MakeIceWallCreatedSound();
	}

	public void MakeIceWallBrokeSound()
	{
		GameController.instance.soundManager.MakeIceWallBrokeSound();
	}

	public void MakeSkyStoneFallSound()
	{
		GameController.instance.soundManager.MakeSkyStoneFall();
	}

	public void MakeSkyStoneBrokeSound()
	{
		GameController.instance.soundManager.MakeSkyStoneBroke();
	}

	public void MakeBossAppearSound()
	{
		GameController.instance.soundManager.MakeBossAppearSound(4);
	}

	private void MakeBlinkSound()
	{
		GameController.instance.soundManager.MakeBlink2Sound();
	}

	private void StartCombat()
	{
		aiState = AIState.IDLE;
		anim.SetTrigger(HashIDs.hashID.IDLE);
		GameController.instance.StartCombat();
	}
}
