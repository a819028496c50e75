/*
 * Drives one enemy with a per-frame state machine keyed on aiState. Each enable resets the state
 * to APPEAR, picks a skin from GameController.theNextEnemyLevel, places the enemy off to one side
 * and subscribes to bossAppearEvent. Update runs the handler for the current state. Movement
 * states translate along local x times localScale.x, so positive speeds walk toward the facing
 * side, and the enemy then turns toward target; ATTACK1, HIT and EMPTY return before turning.
 * Distances are horizontal only, and attackAble plus currentAttackRangeMax decide whether the
 * enemy closes in, backs off or attacks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AIController : MonoBehaviour
{
    [HideInInspector]
    public Transform target;
    Transform trans;
    Animator anim;
    SkeletonAnimator spineAnim;
    SoundManager soundManager;
    public AIState aiState;

    //others
    Vector3 facingLeft = new Vector3(-1, 1, 1);
    public GameObject enemyHit;

    [HeaderAttribute("Enemy Staff")]
    public float attackRangeMin;
    public float attackRangeMax;
    /// <summary>
    /// Per-spawn copy of attackRangeMax that every range check uses. RandomAppearPos lowers it by
    /// up to 0.4 and SetAttackRangeMaxBaseOnLevel raises it, so enemies spawned together stop at
    /// slightly different distances.
    /// </summary>
    float currentAttackRangeMax;
    public float delayAttackMin;
    public float delayAttackMax;
    public float moveSpeed;
    public float attackMoveSpeed;
    public float backwardMoveSpeed;
    public float hitMoveSpeed;
    public float knockOffMoveSpeed;

    /// <summary>
    /// While false, the state handlers only reposition and do not call Attack.
    /// </summary>
    public bool attackAble = true;

    [SerializeField]
    UnityEvent attackEvent = new UnityEvent();
    [SerializeField]
    UnityEvent fireArrow = new UnityEvent();

    [SerializeField]
    UnityEvent enableEvent = new UnityEvent();
	void Awake ()
    {
        trans = transform;
        anim = GetComponent<Animator>();
        spineAnim = GetComponent<SkeletonAnimator>();
        // target and soundManager come from HeroController.instance, so the hero must exist before
        // any enemy wakes.
        target = HeroController.instance.transform;
        soundManager = HeroController.instance.soundManager;
    }
    void OnEnable()
    {
        aiState = AIState.APPEAR;
        attackAble = true;

        // The skin is set before the position. RandomAppearPos reassigns currentAttackRangeMax, so
        // a bonus from SetAttackRangeMaxBaseOnLevel applied before this point would be lost.
        SetStaffBaseOnLevel();

        RandomAppearPos();
        enableEvent.Invoke();
        // Unsubscribed in AnimationDieEvent; an object disabled any other way keeps its handler,
        // so it is taken off first and each enable holds one.
        GameController.instance.bossAppearEvent -= BossAppear;
        GameController.instance.bossAppearEvent += BossAppear;
    }
    /// <summary>
    /// Level 0 falls back to skin "1", so levels 0 and 1 share a skin; any other level uses its own
    /// number as the skin name.
    /// </summary>
    public void SetStaffBaseOnLevel()
    {
        switch (GameController.theNextEnemyLevel)
        {
            case 0: spineAnim.initialSkinName = "1";
                break;
            default: spineAnim.initialSkinName = (GameController.theNextEnemyLevel).ToString();
                break;
        }
        spineAnim.Reset();
    }
    /// <summary>
    /// Int Random.Range(0, 4) yields 0 to 3, giving a spawn at x = -14 or 14, outside the ±10 band
    /// AppearState walks into. The float Range is inclusive, so with attackRangeMax 3 the current
    /// max lands between 2.6 and 3.
    /// </summary>
    public void RandomAppearPos()
    {
        int r = Random.Range(0, 4);
        float offset = Random.Range(-0.15f, 0.15f);
        switch (r)
        {
            case 0: trans.localPosition = new Vector3(-14, offset, offset); break;
            case 1: trans.localPosition = new Vector3(-14, -offset, -offset); break;
            case 2: trans.localPosition = new Vector3(14, offset, offset); break;
            case 3: trans.localPosition = new Vector3(14, -offset, -offset); break;
        }
        currentAttackRangeMax = attackRangeMax - Random.Range(0, 0.4f);
    }
	/// <summary>
	/// Only BACKWARD is clamped after moving. EMPTY waits for an outside call, except that once the
	/// target is more than 11 units away and layer 0 is not in Die or die, it falls back to IDLE.
	/// </summary>
	void Update ()
    {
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
                BackwardState(); ClampX();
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
                if (RangeToTarget() > 11)
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Die") || anim.GetCurrentAnimatorStateInfo(0).IsName("die"))
                        return;
                    aiState = AIState.IDLE;
                }
                return;
        }
        LookAtTarget();
    }
    /// <summary>
    /// Walks forward until x is within -10..10. From x = 14 at moveSpeed 2 with unit scale, that
    /// takes about two seconds.
    /// </summary>
    void AppearState()
    {
        trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
        if (trans.localPosition.x <= 10 && trans.localPosition.x >= -10)
        {
            aiState = AIState.IDLE;
            anim.SetTrigger(HashIDs.hashID.IDLE);
        }
    }
    /// <summary>
    /// When able, an enemy in range attacks; otherwise it backs off if closer than attackRangeMin
    /// and chases at any other distance. On cooldown it stays still between attackRangeMin and
    /// currentAttackRangeMax + 1; for example, min 1 and max 3 keep it still from 1 to 4.
    /// </summary>
    void IdleState()
    {
        if (attackAble)
        {
            if (TargetInAttackRange())
            {
                Attack();
            }
            else
            {
                if (RangeToTarget() > currentAttackRangeMax && RangeToTarget() < currentAttackRangeMax + 0.5f)
                {
                    aiState = AIState.CHASE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                }
                else
                    if (RangeToTarget() < attackRangeMin)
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
        }
        else
        {
            if (RangeToTarget() > currentAttackRangeMax + 1)
            {
                aiState = AIState.CHASE;
                anim.SetTrigger(HashIDs.hashID.MOVE);
            }
            else
                if (RangeToTarget() < attackRangeMin)
                {
                    aiState = AIState.BACKWARD;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                }
        }
    }
    /// <summary>
    /// On cooldown it switches to backing off once nearer than the midpoint of attackRangeMin and
    /// currentAttackRangeMax; min 1 and max 3 switch at 2.
    /// </summary>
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
            if (RangeToTarget() < (currentAttackRangeMax + attackRangeMin) / 2)
            {
                aiState = AIState.BACKWARD;
                anim.SetTrigger(HashIDs.hashID.MOVE);
            }
        }
    }
    /// <summary>
    /// When able, it attacks both in range and when still closer than attackRangeMin, and it chases
    /// once beyond currentAttackRangeMax. On cooldown it keeps retreating, held inside ±10.5 by
    /// ClampX, until the gap exceeds currentAttackRangeMax + 1.
    /// </summary>
    void BackwardState()
    {
        trans.Translate(-backwardMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
        if (attackAble)
        {
            if (RangeToTarget() > currentAttackRangeMax)
            {
                aiState = AIState.CHASE;
                anim.SetTrigger(HashIDs.hashID.MOVE);
            }
            else
                if (TargetInAttackRange())
                {
                    Attack();
                }
                else
                    if (RangeToTarget() < attackRangeMin)
                    {
                        Attack();
                    }
        }
        else
        {
            if (RangeToTarget() > currentAttackRangeMax + 1)
            {
                aiState = AIState.CHASE;
                anim.SetTrigger(HashIDs.hashID.MOVE);
            }
        }
    }
    /// <summary>
    /// Creeps forward at a third of moveSpeed. On cooldown it backs off only when within 1 unit and
    /// chases beyond currentAttackRangeMax + 1.
    /// </summary>
    void AccostState()
    {
        trans.Translate(moveSpeed * trans.localScale.x / 3 * Time.deltaTime, 0, 0);
        if (attackAble)
        {
            if (TargetInAttackRange())
            {
                Attack();
            }
            else
                if (RangeToTarget() < attackRangeMin)
                {
                    aiState = AIState.BACKWARD;
                }
                else aiState = AIState.CHASE;
        }
        else
        {
            if (RangeToTarget() < 1)
            {
                aiState = AIState.BACKWARD;
            }
            else
                if (RangeToTarget() > currentAttackRangeMax + 1)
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
        if (RangeToTarget() > 10)
        {
            aiState = AIState.IDLE;
        }
    }
    /// <summary>
    /// Deactivating past 12 units means a later re-enable goes through OnEnable and restarts at
    /// APPEAR.
    /// </summary>
    void DieState()
    {
        trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
        if (RangeToTarget() > 12)
        {
            gameObject.SetActive(false);
        }
    }
    void AttackState()
    {
        trans.Translate(attackMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }
    void HitState()
    {
        trans.Translate(-0.7f * trans.localScale.x * Time.deltaTime, 0, 0);
    }
    /// <summary>
    /// Scale is written only when the sign is wrong; at equal x the enemy faces right.
    /// </summary>
    void LookAtTarget()
    {
        if (target.localPosition.x < trans.localPosition.x)
        {
            if (trans.localScale.x > 0)
                FacingLeft(true);
        }
        else
        {
            if (trans.localScale.x < 0)
                FacingLeft(false);
        }
    }
    void FacingLeft(bool left)
    {
        if (left)
        {
            trans.localScale = facingLeft;
        }
        else
        {
            trans.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// The result is the absolute difference of local x; an enemy at 3 and a target at -1 give 4.
    /// </summary>
    float RangeToTarget()
    {
        return trans.localPosition.x > target.localPosition.x ? trans.localPosition.x - target.localPosition.x : target.localPosition.x - trans.localPosition.x;
    }
    /// <summary>
    /// Both bounds are exclusive: with min 1 and max 3, distances of exactly 1 and 3 are out of
    /// range.
    /// </summary>
    bool TargetInAttackRange()
    {
        if (RangeToTarget() < currentAttackRangeMax && RangeToTarget() > attackRangeMin)
        {
            return true;
        }
        else return false;
    }
    void Attack()
    {
        anim.SetTrigger(HashIDs.hashID.ATK1);
        aiState = AIState.EMPTY;
        attackEvent.Invoke();
    }
    /// <summary>
    /// Overlapping runs each set attackAble true when they end, so the earliest to finish reopens
    /// attacks.
    /// </summary>
    IEnumerator FinishAttack()
    {
        attackAble = false;
        yield return new WaitForSeconds(Random.Range(delayAttackMin, delayAttackMax));
        attackAble = true;
    }
    void HitToIdleState()
    {
        aiState = AIState.IDLE;
    }

    /// <summary>
    /// Inside range, int Range(0, 3) gives 0, 1 or 2 with equal odds: idle, accost or back off. Up
    /// to 1 unit beyond currentAttackRangeMax it accosts; at any other distance, including closer
    /// than attackRangeMin, it chases.
    /// </summary>
    void ToIdleState()
    {
        if (TargetInAttackRange())
        {
            int r = UnityEngine.Random.Range(0, 3);
            switch (r)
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
        else
            if (RangeToTarget() > currentAttackRangeMax && RangeToTarget() < currentAttackRangeMax + 1)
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
    void EnableEnemyHit()
    {
        enemyHit.SetActive(true);
    }
    void DisableEnemyHit()
    {
        enemyHit.SetActive(false);
    }
    void ToAttackState()
    {
        aiState = AIState.ATTACK1;
    }
    void InvokeArrow()
    {
        fireArrow.Invoke();
    }
    void StopMovingOnKnockOff()
    {
        aiState = AIState.EMPTY;
    }
	void KnockOffToIdleState()
	{
        // Re-enables the component so Update runs again if it had been switched off.
        enabled = true;
		aiState = AIState.IDLE;
    }
    void MakeEnemy1DieSound()
    {
        soundManager.MakeCreepDieSound(1);
    }
    void MakeEnemy2DieSound()
    {
        soundManager.MakeCreepDieSound(2);
    }
    void MakeEnemy5DieSound()
    {
        soundManager.MakeCreepDieSound(5);
    }
    public void AnimationHitEvent()
    {
        // Pending triggers are cleared so a queued attack, idle or move transition does not fire
        // after the hit reaction.
        anim.ResetTrigger(HashIDs.hashID.ATK1);
        anim.ResetTrigger(HashIDs.hashID.IDLE);
        anim.ResetTrigger(HashIDs.hashID.MOVE);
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
        // EnemyCount drops by one per call.
        GameController.instance.EnemyCount--;
        GameController.instance.bossAppearEvent -= BossAppear;
    }
    public void UnityBlockEvent()
    {
        // enemyHit is switched off so it does not stay active through BLOCK, which only slides the
        // enemy back.
        anim.SetTrigger(HashIDs.hashID.BLOCKDAMAGE);
        aiState = AIState.BLOCK;
        enemyHit.SetActive(false);
    }
    /// <summary>
    /// Plays the same death as AnimationDieEvent but leaves EnemyCount and the bossAppearEvent
    /// subscription unchanged.
    /// </summary>
    public void ForceDie()
    {
        anim.SetTrigger(HashIDs.hashID.DIE);
        aiState = AIState.DIE;
    }
    void DisableThisObject()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// With false, the enemy parks in EMPTY, which Update only releases once the target is over 11
    /// units away; true resumes IDLE directly.
    /// </summary>
    void BossAppear(bool startCombat)
    {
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
        if (trans.localPosition.x < -10.5f)
        {
            trans.localPosition = new Vector3(-10.5f, trans.localPosition.y, trans.localPosition.z);
        }
        else if (trans.localPosition.x > 10.5f)
        {
            trans.localPosition = new Vector3(10.5f, trans.localPosition.y, trans.localPosition.z);
        }
    }
    /// <summary>
    /// Adds rather than sets, so each call stacks: level 2 adds 0.6, and two calls add 1.2.
    /// </summary>
    public void SetAttackRangeMaxBaseOnLevel()
    {
        currentAttackRangeMax += 0.2f * (GameController.theNextEnemyLevel + 1);
    }
}
