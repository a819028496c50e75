/*
 * Drives an enemy as a state machine: Update reads aiState each frame and moves, turns or waits to
 * match it. On enable the creep spawns at x = -14 or 14 with a small random y/z offset and takes
 * its skin from GameController.theNextEnemyLevel. Animator events (ToAttackState, ToIdleState,
 * StopMovingOnKnockOff and the like) and outside calls (AnimationHitEvent, AnimationDieEvent,
 * BossAppear) are the only code that changes aiState apart from the state methods themselves. A
 * typical attack goes IDLE/CHASE, then Attack sets EMPTY, then ToAttackState sets ATTACK1, then
 * ToIdleState returns to IDLE.
 */
using UnityEngine;
using System.Collections;

public class AICreep4 : MonoBehaviour {

    private SoundManager soundManager;

    [HideInInspector]
    public Transform target;
    private Transform trans;
    /// <summary>
    /// Each state picks the per-frame behaviour in Update. OnEnable resets it to IDLE every time
    /// the object is reactivated.
    /// </summary>
    public AIState aiState = AIState.IDLE;

    private Animator anim;

    private SkeletonAnimator spineAnim;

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
    /// Applied when the target is to the left. With localScale.x at -1, each Translate below that
    /// multiplies by localScale.x flips direction, so a positive speed always moves toward the
    /// hero.
    /// </summary>
    private Vector3 facingLeft = new Vector3(-1, 1, 1);
    public GameObject enemyHit;

    [SerializeField]
    private UnityEngine.Events.UnityEvent fireArrow = new UnityEngine.Events.UnityEvent();
    [SerializeField]
    private UnityEngine.Events.UnityEvent enableEvent = new UnityEngine.Events.UnityEvent();

    #region Unity_Callbacks
    /// <summary>
    /// Reads HeroController.instance and GameController.instance, so both singletons must already
    /// exist when this creep awakes.
    /// </summary>
    void Awake() {
        trans = transform;
        anim = GetComponent<Animator>();
        spineAnim = GetComponent<SkeletonAnimator>();
        target = HeroController.instance.transform;
        soundManager = GameController.instance.soundManager;
    }

    void OnEnable() {
        aiState = AIState.IDLE;

        attackAble = true;

        RandomAppearPos();

        SetStaffBaseOnLevel();      //enemy level

        enableEvent.Invoke();       //validate boost Speed or Damage powerup

        // Unsubscribed in AnimationDieEvent; an enemy disabled by any other path keeps this
        // handler attached, so it is taken off first and each enable holds one.
        GameController.instance.bossAppearEvent -= BossAppear;
        GameController.instance.bossAppearEvent += BossAppear;
    }

    /// <summary>
    /// Level 0 maps to skin "1". Any other level uses its own number as the skin name, so level 3
    /// gives skin "3". Reset is called so the new skin is applied.
    /// </summary>
    public void SetStaffBaseOnLevel() {
        switch (GameController.theNextEnemyLevel) {
            case 0: spineAnim.initialSkinName = "1"; break;
            default:
                spineAnim.initialSkinName = GameController.theNextEnemyLevel.ToString();
                break;
        }
        spineAnim.Reset();
    }

    public void RandomAppearPos() {
        // The integer Random.Range excludes its maximum, so position is 0 to 3. Cases 1 and 3
        // negate the offset. For example, randomPosition 0.1 with case 2 gives (14, 0.1, 0.1).
        int position = Random.Range(0, 4);
        float randomPosition = Random.Range(-0.15f, 0.15f);
        switch (position) {
            case 0:
                trans.localPosition = new Vector3(-14, randomPosition, randomPosition);
                break;
            case 1:
                trans.localPosition = new Vector3(-14, -randomPosition, -randomPosition);
                break;
            case 2:
                trans.localPosition = new Vector3(14, randomPosition, randomPosition);
                break;
            case 3:
                trans.localPosition = new Vector3(14, -randomPosition, -randomPosition);
                break;
        }
    }

    /// <summary>
    /// ATTACK1, HIT and EMPTY skip LookAtTarget, so the creep keeps its facing during a lunge, a
    /// hit recoil or a wait. BLOCK falls to default, which only turns the creep.
    /// </summary>
    void Update() {
        switch (aiState) {
            case AIState.IDLE: IdleState(); LookAtTarget(); break;
            case AIState.CHASE: ChaseState(); LookAtTarget(); break;
            case AIState.KNOCKOFF: KnockOffState(); LookAtTarget(); break;
            case AIState.DIE: DieState(); LookAtTarget(); break;
            case AIState.ATTACK1: AttackState(); break;
            case AIState.HIT: HitState(); break;
            case AIState.EMPTY: EmptyState(); break;
            default: LookAtTarget(); break;
        }
    }
    #endregion UnityCallbacks

    #region Ai_Behaviours

    #region states

    private void IdleState() {
        if (attackAble) {
            if (RangeToTarget() <= attackRangeMax) {
                StartCoroutine(Attack());   //trigger attack
            } else if (RangeToTarget() > attackRangeMax) {
                aiState = AIState.CHASE;
                anim.SetTrigger(HashIDs.hashID.MOVE);
            }
        } else {
            // While attacks are on cooldown, the creep starts chasing only once it is more than
            // one unit past attackRangeMax.
            if (RangeToTarget() > attackRangeMax + 1) {
                aiState = AIState.CHASE;
                anim.SetTrigger(HashIDs.hashID.MOVE);
            }
        }
    }

    private void ChaseState() {
        // localScale.x is ±1 from FacingLeft, so a positive moveSpeed moves toward the target.
        trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);

        if (attackAble && RangeToTarget() <= attackRangeMax) {
            StartCoroutine(Attack());   //trigger attack
        }
    }

    private void KnockOffState() {
        // The negated speed pushes the creep away from the hero.
        trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }

    private void DieState() {
        trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);

        // Deactivates the creep once it has slid more than 12 units from the target.
        if (RangeToTarget() > 12)
            gameObject.SetActive(false);
    }

    private void AttackState() {
        trans.Translate(attackMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }

    private void HitState() {
        trans.Translate(-0.7f * trans.localScale.x * Time.deltaTime, 0, 0);
    }

    /// <summary>
    /// EMPTY normally waits for an animation event. As a fallback, if the creep is more than 11
    /// units away and not playing "Die", it returns to IDLE.
    /// </summary>
    private void EmptyState() {
        if (RangeToTarget() > 11) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Die"))
                return;
            aiState = AIState.IDLE;
        }
    }
    #endregion states

    #region Some_Functions
    private void LookAtTarget() {
        if (target.localPosition.x < trans.localPosition.x) {
            FacingLeft(true);
        } else {
            FacingLeft(false);
        }
    }

    /// <summary>
    /// Only true applies facingLeft; false resets the scale to Vector3.one, which overwrites any
    /// other scale.
    /// </summary>
    private void FacingLeft(bool left) {
        bool isLeft = true;
        if (left) {
            if (left == isLeft) {
                trans.localScale = facingLeft;
            }
        } else {
            trans.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Absolute distance on the x axis only; y and z are ignored.
    /// </summary>
    private float RangeToTarget() {
        return trans.localPosition.x > target.localPosition.x
             ? trans.localPosition.x - target.localPosition.x
             : target.localPosition.x - trans.localPosition.x;
    }

    private bool TargetInAttackRange() {
        if (RangeToTarget() < attackRangeMax && RangeToTarget() > attackRangeMin) {
            return true;
        }
        return false;
    }
    #endregion funcs

    #region Coroutines

    /// <summary>
    /// Sets EMPTY before the first yield, so Update stops calling IdleState or ChaseState at once
    /// and no second Attack starts. Movement then waits for ToAttackState.
    /// </summary>
    private IEnumerator Attack() {
        anim.SetTrigger(HashIDs.hashID.ATK1);
        aiState = AIState.EMPTY;
        yield return null;
    }

    /// <summary>
    /// Blocks attacks for a random delay between delayAttackMin and delayAttackMax seconds, then
    /// allows them again.
    /// </summary>
    private IEnumerator FinishAttack() {
        attackAble = false;
        yield return new WaitForSeconds(Random.Range(delayAttackMin, delayAttackMax));
        attackAble = true;
    }

    private void HitToIdleState() {
        aiState = AIState.IDLE;
    }

    #endregion Coroutines

    #endregion Ai_Behaviours


    #region Animation_Events

    private void ToIdleState() {
        aiState = AIState.IDLE;
        anim.SetTrigger(HashIDs.hashID.IDLE);
    }

    private void EnableEnemyHit() {
        enemyHit.SetActive(true);
    }

    private void DisableEnemyHit() {
        enemyHit.SetActive(false);
    }

    private void ToAttackState() {
        // Lunge speed scales with the current distance. At a range of 3 the speed is 4.5; at a
        // range of 2 it is 3.
        attackMoveSpeed = 4.5f * RangeToTarget() / 3.0f;
        aiState = AIState.ATTACK1;
    }

    private void InvokeArrow() {
        fireArrow.Invoke();
    }

    private void StopMovingOnKnockOff() {
        aiState = AIState.EMPTY;
    }

    private void KnockOffToIdleState() {
        // Turns this component back on, so Update runs again if something had disabled it.
        this.enabled = true;
        aiState = AIState.IDLE;
    }

    private void MakeEnemy4DieSound() {
        soundManager.MakeCreepDieSound(4);
    }
    #endregion Animation_Events

    #region Unity_Events

    public void AnimationHitEvent() {
        // A creep that is mid-lunge ignores hits.
        if (aiState == AIState.ATTACK1)
            return;

        // A strike hit knocks the creep back; any other hit plays the front-hit reaction.
        if (HeroController.instance.StrikeHit) {
            anim.SetTrigger(HashIDs.hashID.KNOCKOFF);
            aiState = AIState.KNOCKOFF;
        } else {
            anim.SetTrigger(HashIDs.hashID.HITFRONT);
            aiState = AIState.HIT;
        }
    }

    /// <summary>
    /// Decrements EnemyCount and detaches BossAppear. ForceDie changes only the animation and
    /// state, so it does neither.
    /// </summary>
    public void AnimationDieEvent() {
        anim.SetTrigger(HashIDs.hashID.DIE);
        aiState = AIState.DIE;

        //update count down enemies
        GameController.instance.EnemyCount--;
        GameController.instance.bossAppearEvent -= BossAppear;
    }

    public void UnityBlockEvent() {
        anim.SetTrigger(HashIDs.hashID.BLOCKDAMAGE);
        // BLOCK has no case in Update, so the creep only turns to face the hero until another
        // event changes its state.
        aiState = AIState.BLOCK;
        enemyHit.SetActive(false);
    }

    void DisableThisObject() {
        gameObject.SetActive(false);
    }

    public void ForceDie() {
        anim.SetTrigger(HashIDs.hashID.DIE);
        aiState = AIState.DIE;
    }

    public void MakeAttackSound() {
        GameController.instance.soundManager.MakeCreep4AttackSound();
    }

    #endregion UnityEvents

    /// <summary>
    /// false freezes the creep in EMPTY with the idle animation; EmptyState can still return it to
    /// IDLE if it is more than 11 units away. true resumes normal AI.
    /// </summary>
    private void BossAppear(bool startCombat) {
        if (!startCombat) {
            aiState = AIState.EMPTY;
            anim.SetTrigger(HashIDs.hashID.IDLE);
        } else
            aiState = AIState.IDLE;
    }
}
