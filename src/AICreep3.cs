/*
 * Runs a creep enemy as a per-frame state machine keyed on aiState, moving it along local x and
 * turning it toward the hero. Most movement states multiply speed by localScale.x, which is ±1, so
 * a positive speed moves the creep the way it faces and a negative speed moves it back. attackAble
 * gates attacking: FinishAttack clears it for a random cooldown, and the idle, chase, backward and
 * accost rules fall back to spacing the creep from the hero while it is false. The remaining
 * methods take no part in Update. Each redirects the loop by setting aiState, often together with
 * an Animator trigger. OnEnable resets the creep and starts a healing-buff coroutine, and Buff
 * raises the static buffHealth event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class AICreep3 : MonoBehaviour
{
	private SoundManager soundManager;
	public Vector2 delayBuff;

	public delegate void BuffHealth();
	/// <summary>
	/// Static, so every subscriber hears a buff from any instance of this creep.
	/// </summary>
	public static event BuffHealth buffHealth;

	/// <summary>
	/// Set in Awake to the hero's transform; all range checks measure against it.
	/// </summary>
	[HideInInspector] public Transform target;
	private Transform trans;
	private SkeletonAnimator spineAnim;
	public AIState aiState;
	private Animator anim;

	[Header("Enemy Staff")]
	public float attackRangeMin;
	public float attackRangeMax;
	public float delayAttackMin;
	public float delayAttackMax;
	public float moveSpeed;
	public float attackMoveSpeed;
	public float backwardMoveSpeed;
	public float hitMoveSpeed;
	public float knockOffMoveSpeed;
	public bool attackAble = true;
	/// <summary>
	/// Mirror on x used by FacingLeft; the creep's scale is always replaced by this or Vector3.one,
	/// so any other scale set in the editor is overwritten once it turns.
	/// </summary>
	private Vector3 facingLeft = new Vector3(-1, 1, 1);
	[SerializeField] private UnityEvent attackEvent = new UnityEvent();
	[SerializeField] private UnityEvent enableEvent = new UnityEvent();

	private void Awake()
	{
		trans = transform;
		anim = GetComponent<Animator>();
		target = HeroController.instance.transform;
		spineAnim = GetComponent<SkeletonAnimator>();
		soundManager = GameController.instance.soundManager;
	}

	void OnEnable()
	{
		// Coroutines stop when the object is deactivated, so each enable starts a fresh buff loop.
		StartCoroutine(BuffSomeHealth());
		aiState = AIState.APPEAR;
		// Reset here because a cooldown cut short by deactivation never restores attackAble
		// itself.
		attackAble = true;
		// Spawns at x = ±14, outside the ±10 band that AppearState walks into.
		RandomAppearPos(); 
		SetStaffBaseOnLevel();
		enableEvent.Invoke();
		// Removed in AnimationDieEvent; other disables leave the handler attached, so it is taken
		// off first and each enable holds one.
		GameController.instance.bossAppearEvent -= BossAppear;
		GameController.instance.bossAppearEvent += BossAppear;
	}

	public void RandomAppearPos()
	{
		// The integer Range excludes its maximum, so i is 0 to 3. Cases 0 and 1 spawn on the left
		// and cases 2 and 3 on the right; y and z share one value, so z = 0.1 gives (-14, 0.1,
		// 0.1) or (-14, -0.1, -0.1).
		int i = Random.Range(0, 4);
		float z = Random.Range(-0.15f, 0.15f);
		switch (i)
		{
			case 0:
				trans.localPosition = new Vector3(-14, z, z);
				break;

			case 1:
				trans.localPosition = new Vector3(-14, -z, -z);
				break;

			case 2:
				trans.localPosition = new Vector3(14, z, z);
				break;

			case 3:
				trans.localPosition = new Vector3(14, -z, -z);
				break;
		}
	}
		
	public void SetStaffBaseOnLevel()
	{
		// A level of 0 maps to skin "1", while level 3 gives skin "3". Reset rebuilds the skeleton
		// so the new skin shows.
		spineAnim.initialSkinName = ((GameController.theNextEnemyLevel == 0 ? 1 : GameController.theNextEnemyLevel)).ToString();
        spineAnim.Reset();
    }

	void Update()
	{
		// States that break fall through to LookAtTarget. ATTACK1, HIT and EMPTY return instead,
		// so the creep keeps its facing during attacks, hits and animation-driven waits.
		switch (aiState)
		{
			case AIState.APPEAR:
				AppearState();
				break;

			case AIState.IDLE:
				IdleState();
				break;

			case AIState.CHASE:
				ChaseState();
				break;

			case AIState.BACKWARD:
				BackwardState();
				ClampX();
				break;

			case AIState.ACCOST:
				AccostState();
				break;

			case AIState.BLOCK:
				BlockState();
				break;

			case AIState.KNOCKOFF:
				KnockOffState();
				break;
			
			case AIState.DIE:
				DieState();
				break;

			case AIState.ATTACK1:
				AttackState();
				return;

			case AIState.HIT:
				HitState();
				return;

			case AIState.EMPTY:
				// EMPTY is left only once the hero is more than 11 units away, and never while the
				// Die animation plays.
				if (RangeToTarget() > 11)
				{
					if (anim.GetCurrentAnimatorStateInfo(0).IsName("Die")) return;
					else aiState = AIState.IDLE;
				}
				return;
		}
		LookAtTarget();
	}

	void AppearState()
	{
		// Update turns the creep toward the hero after this step, so the walk-in heads toward the
		// hero. It ends on reaching the |x| ≤ 10 band.
		trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);

		if (trans.localPosition.x <= 10 && trans.localPosition.x >= -10)
		{
			aiState = AIState.IDLE;
			anim.SetTrigger(HashIDs.hashID.IDLE);
		}
	}

	void IdleState()
	{
		if (attackAble)
		{
			// Checks run in order. With min 2 and max 4, a distance of 3 attacks, 4.2 chases, 1.5
			// backs off and 8 chases. The limits are strict, so exactly 4 falls to the final
			// chase.
			if (TargetInAttackRange())
			{
				Attack();
			}
			else if (RangeToTarget() > attackRangeMax && RangeToTarget() < (attackRangeMax + 0.5f))
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
			else if (RangeToTarget() < attackRangeMin)
			{
				aiState = AIState.BACKWARD;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
			else
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
		}
		
		else
		{
			// While cooling down, the creep holds still anywhere from attackRangeMin up to
			// attackRangeMax + 1.
			if (RangeToTarget() > attackRangeMax + 1)
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
			else if (RangeToTarget() < attackRangeMin)
			{
				aiState = AIState.BACKWARD;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
		}
	}

	void ChaseState()
	{
		trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);

		if (attackAble)
		{
			if (TargetInAttackRange())
			{
				Attack();
			}
		}
		
		else
		{
			// While cooling down, it backs off below the midpoint of the range. Min 2 and max 4
			// give 3.
			if (RangeToTarget() < (attackRangeMax + attackRangeMin) / 2)
			{
				aiState = AIState.BACKWARD;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
		}
	}

	void BackwardState()
	{
		// The negative speed moves against the facing, which points at the hero, so the creep
		// retreats. Update then clamps it to ±10.5.
		trans.Translate(-backwardMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);

		if (attackAble)
		{
			if (RangeToTarget() > attackRangeMax)
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
			else if (TargetInAttackRange())
			{
				Attack();
			}
		}
		else
		{
			if (RangeToTarget() > attackRangeMax + 1)
			{
				aiState = AIState.CHASE;
				anim.SetTrigger(HashIDs.hashID.MOVE);
			}
		}
		
	}

	void AccostState()
	{
		// Approaches at a third of moveSpeed. The state changes below set no Animator trigger.
		trans.Translate(moveSpeed * trans.localScale.x / 3 * Time.deltaTime, 0, 0);

		if (attackAble)
		{
			if (TargetInAttackRange())
			{
				Attack();
			}
			else if (RangeToTarget() < attackRangeMin)
			{
				aiState = AIState.BACKWARD;
			}
			else aiState = AIState.CHASE;
		}
		
		else
		{
			// While cooling down, it retreats only when closer than 1 unit.
			if (RangeToTarget() < 1)
			{
				aiState = AIState.BACKWARD;
			}
			else if (RangeToTarget() > attackRangeMax + 1)
			{
				aiState = AIState.CHASE;
			}
		}
	}

	void BlockState()
	{
		trans.Translate(-hitMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
	}

	void KnockOffState()
	{
		trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
		// Returns to IDLE past 10 units without an Animator trigger.
		if (RangeToTarget() > 10) aiState = AIState.IDLE;
	}

	void DieState()
	{
		trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
		// Slides back until 12 units away, then deactivates. The next OnEnable resets all state.
		if (RangeToTarget() > 12) gameObject.SetActive(false);
	}

	void AttackState()
	{
		trans.Translate(attackMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
	}

	void HitState()
	{
		trans.Translate(-0.7f * trans.localScale.x * Time.deltaTime, 0, 0);
	}

	void LookAtTarget()
	{
		if (target.position.x < trans.position.x) FacingLeft(true);
		else FacingLeft(false);
	}

	void FacingLeft(bool left)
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

	float RangeToTarget()
	{
		// Absolute distance on world x only. A creep at 3 and a hero at -2 are 5 apart.
		return trans.position.x > target.position.x ? (trans.position.x - target.position.x) : (target.position.x - trans.position.x);
	}

	bool TargetInAttackRange()
	{
		if (RangeToTarget() < attackRangeMax && RangeToTarget() > attackRangeMin)
			return true;
		return false;
	}

	/// <summary>
	/// Parks the loop in EMPTY while the attack animation plays. ToAttackState then moves it to
	/// ATTACK1, which lunges at attackMoveSpeed.
	/// </summary>
	void Attack()
	{
		anim.SetTrigger(HashIDs.hashID.ATK1);
		aiState = AIState.EMPTY;
	}

	IEnumerator FinishAttack()
	{
		attackEvent.Invoke();

		attackAble = false;
		// Float Random.Range includes both ends. attackAble stays false for the whole wait.
		yield return new WaitForSeconds(Random.Range(delayAttackMin, delayAttackMax));
		attackAble = true;
	}

	IEnumerator BuffSomeHealth()
	{
		// The first buff comes 10 seconds after enabling. DIE is checked only between waits, so
		// the loop ends at the first check after death.
		yield return new WaitForSeconds(10);

		while (aiState != AIState.DIE)
		{
			// Overrides any current state but death, including HIT, every delayBuff.x to
			// delayBuff.y seconds.
			aiState = AIState.EMPTY;
			anim.SetTrigger(HashIDs.hashID.BUFFHEALTH);
			yield return new WaitForSeconds(Random.Range(delayBuff.x, delayBuff.y));
		}
	}

	void HitToIdleState()
	{
		aiState = AIState.IDLE;
	}

	void ToIdleState()
	{
		// Inside the attack band, the integer Range gives 0 to 2, so idle, accost and backward
		// each have a one-in-three chance. Just beyond the band, within 1 unit, the creep accosts;
		// otherwise it chases.
		if (TargetInAttackRange())
		{
			int i = Random.Range(0, 3);
			switch (i)
			{
				case 0:
					aiState = AIState.IDLE;
					anim.SetTrigger(HashIDs.hashID.IDLE);
					break;

				case 1:
					aiState = AIState.ACCOST;
					anim.SetTrigger(HashIDs.hashID.MOVE);
					break;

				default:
					aiState = AIState.BACKWARD;
					anim.SetTrigger(HashIDs.hashID.MOVE);
					break;
			}
		}
		else if (RangeToTarget() > attackRangeMax && RangeToTarget() < (attackRangeMax + 1))
		{
			aiState = AIState.ACCOST;
			anim.SetTrigger(HashIDs.hashID.MOVE);
		}
		else
		{
			aiState = AIState.CHASE;
			anim.SetTrigger(HashIDs.hashID.MOVE);
		}
	}

	void ToAttackState()
	{
		aiState = AIState.ATTACK1;
	}

	void StopMovingOnKnockOff()
	{
		aiState = AIState.EMPTY;
	}

	void KnockOffToIdleState()
	{
		// Re-enables this component so Update runs again.
		enabled = true;
		aiState = AIState.IDLE;
	}

	void Buff()
	{
		buffHealth();
	}

	void MakeEnemy3DieSound()
	{
		soundManager.MakeCreepDieSound(3);
	}

	public void AnimationHitEvent()
	{
		// A strike hit knocks the creep back at knockOffMoveSpeed. Any other hit is a short flinch
		// that drifts it back at 0.7 units per second.
		if (HeroController.instance.StrikeHit)
		{
			anim.SetTrigger(HashIDs.hashID.KNOCKOFF);
			aiState = AIState.KNOCKOFF;
		}
		else
		{
			anim.SetTrigger(HashIDs.hashID.HITFRONT);
			aiState = AIState.HIT;
		}
	}

	public void AnimationDieEvent()
	{
		anim.SetTrigger(HashIDs.hashID.DIE);
		aiState = AIState.DIE;
		// Decrements the enemy count and unsubscribes from the boss event, pairing with the
		// subscription in OnEnable. ForceDie does neither.
		GameController.instance.EnemyCount--;
		GameController.instance.bossAppearEvent -= BossAppear;
	}

	public void UnityBlockEvent()
	{
		anim.SetTrigger(HashIDs.hashID.BLOCKDAMAGE);
		aiState = AIState.BLOCK;
	}

	public void MakeBuffHealSound() {
		GameController.instance.soundManager.MakeCreep3HealSound();
	}

	void DisableThisObject()
	{
		gameObject.SetActive(false);
	}

	public void ForceDie(){
		anim.SetTrigger(HashIDs.hashID.DIE);
		aiState = AIState.DIE;
	}

	void BossAppear(bool startCombat)
	{
		// false freezes the creep in EMPTY with the idle animation; true resumes the idle decision
		// loop.
		if (startCombat == false)
		{
			aiState = AIState.EMPTY;
			anim.SetTrigger(HashIDs.hashID.IDLE);
		}
		else 
		{
			aiState = AIState.IDLE;
		}
	}

	void ClampX()
	{
		// Keeps local x within ±10.5 while retreating.
		if (trans.localPosition.x < -10.5f)
			trans.localPosition = new Vector3(-10.5f, trans.localPosition.y, trans.localPosition.z);
		else if (trans.localPosition.x > 10.5f)
			trans.localPosition = new Vector3(10.5f, trans.localPosition.y, trans.localPosition.z);
	}
}
