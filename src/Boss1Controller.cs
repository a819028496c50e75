/*
 * Runs the first boss's fight on top of BossController, reusing its Update, fields and
 * RangeToTarget. It walks in under ACCOST until x drops below 8, then waits in EMPTY with the
 * APPEAR trigger until StartCombat sets IDLE and notifies GameController. IDLE and CHASE choose
 * one of three attacks by distance bands in attackRange, gated by attackAble, and take a health
 * buff whenever canBuff is set. Two coroutines run those cooldowns, and calls such as
 * ToAttack3State, ToBuffState and ToIdleState advance the attack and buff states.
 */
using UnityEngine;
using System.Collections;

public class Boss1Controller : BossController
{
    /// <summary>
    /// Thresholds are read in order: attack 1 up to x, attack 2 up to y, attack 3 up to z, and
    /// chase beyond z. The checks assume x &lt; y &lt; z.
    /// </summary>
    public Vector3 attackRange;
    /// <summary>
    /// Min and max seconds of the cooldown that Attack starts.
    /// </summary>
    public Vector2 delayAttack;
    public int nextAtk;

    public GameObject bossHit1;
    public GameObject bossHit2;
    public GameObject bossHit3;

    public float attack3MoveSpeed;

    /// <summary>
    /// Min and max seconds before canBuff turns true again.
    /// </summary>
    public Vector2 delayBuffHealth;
    public bool canBuff;

    public EnemyHealth bossHealthScript;
    protected override void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        // BuffHealth clears canBuff at once, so the first buff waits a full delay.
        StartCoroutine(BuffHealth());
        GameController.instance.bossName.text = "VIKING";
        anim.SetTrigger(HashIDs.hashID.MOVE);
    }
	/// <summary>
	/// ATTACK1, ATTACK2, BUFF, KNOCKOFF, HIT and EMPTY stand still until an outside call changes
	/// aiState. ATTACK3 moves forward, and unlisted states defer to base.Update.
	/// </summary>
	protected override void Update ()
    {
	    switch(aiState)
        {
            case AIState.IDLE:
                IdleState();
                base.Update();
                break;
            case AIState.CHASE:
                ChaseState();
                base.Update();
                break;
            case AIState.ACCOST:
                trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
                if (trans.localPosition.x < 8)
                {
                    aiState = AIState.EMPTY;
                    anim.SetTrigger(HashIDs.hashID.APPEAR);
                }
                break;
            case AIState.DIE:
                trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0,0);
                break;
            case AIState.KNOCKOFF:
                break;
            case AIState.BUFF:
                break;
            case AIState.EMPTY:
                break;
            case AIState.ATTACK1:
                break;
            case AIState.ATTACK2:
                break;
            case AIState.ATTACK3:
                Attack3State();
                break;
            case AIState.HIT:
                break;
            default:
                base.Update();
                break;
        }
	}
    
    /// <summary>
    /// A buff takes priority over attacking. Restarting BuffHealth clears canBuff in the same
    /// frame, so the buff fires once per cooldown. Bands are inclusive at the top: with attackRange
    /// (2, 4, 7), a distance of 4 gives attack 2 and 5 gives attack 3. On cooldown the boss chases
    /// only past z + 2.
    /// </summary>
    void IdleState()
    {
        if (canBuff)
        {
            anim.ResetTrigger(HashIDs.hashID.IDLE);
            anim.ResetTrigger(HashIDs.hashID.MOVE);
            anim.SetTrigger(HashIDs.hashID.BUFFHEALTH);
            StartCoroutine(BuffHealth()); 
        }
        else 
        { 
            if (attackAble)
            {
                    if (RangeToTarget() <= attackRange.x)
                    {
                        StartCoroutine(Attack(1));
                    } else
                        if (RangeToTarget() > attackRange.x && RangeToTarget() <= attackRange.y)
                        {
                            StartCoroutine(Attack(2));
                        } 
                        else
                            if (RangeToTarget() > attackRange.y && RangeToTarget() <= attackRange.z)
                            {
                                StartCoroutine(Attack(3));
                            } else
                                if (RangeToTarget() > attackRange.z)
                                {
                                    aiState = AIState.CHASE;
                                    anim.SetTrigger(HashIDs.hashID.MOVE);
                                }
            } else
            {
                if (RangeToTarget() > attackRange.z + 2)
                {
                    aiState = AIState.CHASE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                }
            }
        }
    }
    /// <summary>
    /// Comparisons here are strict, so a distance exactly on x, y or z starts no attack that frame
    /// and the chase goes on. On cooldown the boss stops to idle between x and y - 0.5, which is 2
    /// up to 3.5 with (2, 4, 7).
    /// </summary>
    void ChaseState()
    {
        if (canBuff)
        {
            anim.SetTrigger(HashIDs.hashID.BUFFHEALTH);
            StartCoroutine(BuffHealth()); 
        }
        else
        {
            trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
            if (attackAble)
            {
                if (RangeToTarget() < attackRange.x)
                {
                    StartCoroutine(Attack(1));
                } else
                    if (RangeToTarget() > attackRange.x && RangeToTarget() < attackRange.y)
                    {
                        StartCoroutine(Attack(2));
                    } else
                        if (RangeToTarget() > attackRange.y && RangeToTarget() < attackRange.z)
                        {
                            StartCoroutine(Attack(3));
                        }
            } else
            {
                if (RangeToTarget() >= attackRange.x && RangeToTarget() < attackRange.y - 0.5f)
                {
                    anim.SetTrigger(HashIDs.hashID.IDLE);
                    aiState = AIState.IDLE;
                }
            }
        }
    }
    void DieState()
    {
        trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }
    void Attack1State()
    {
        trans.Translate(attack3MoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }
    void Attack3State()
    {
        trans.Translate(attack3MoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }
    void HitState()
    {
        trans.Translate(-0.7f * trans.localScale.x * Time.deltaTime, 0, 0);
    }
    void KnockOffState()
    {
        trans.Translate(-knockOffMoveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
    }

    /// <summary>
    /// Each attack sets its trigger and state, then holds attackAble false for a random
    /// delayAttack.x..delayAttack.y seconds. Attack 3 enters EMPTY, not ATTACK3, until
    /// ToAttack3State starts its forward movement.
    /// </summary>
    IEnumerator Attack(int atkNumber)
    {
        anim.ResetTrigger(HashIDs.hashID.IDLE);
        anim.ResetTrigger(HashIDs.hashID.MOVE);
        anim.ResetTrigger(HashIDs.hashID.BUFFHEALTH);
        switch(atkNumber)
        {
            case 1:
                anim.SetTrigger(HashIDs.hashID.ATK1);
                aiState = AIState.ATTACK1; 
                break;
            case 2:
                anim.SetTrigger(HashIDs.hashID.ATK2);
                aiState = AIState.ATTACK2;
                break;
            case 3:
                anim.SetTrigger(HashIDs.hashID.ATK3);
                aiState = AIState.EMPTY;
                break;
        }
        attackAble = false;
        yield return new WaitForSeconds(Random.Range(delayAttack.x,delayAttack.y));
        attackAble = true;
    }
    /// <summary>
    /// Cooldown for the buff; Buff applies the health itself.
    /// </summary>
    IEnumerator BuffHealth()
    {
        canBuff = false;
        yield return new WaitForSeconds(Random.Range(delayBuffHealth.x, delayBuffHealth.y));
        canBuff = true;
    }
    void HitToIdleState()
    {
        anim.SetTrigger(HashIDs.hashID.IDLE);
        aiState = AIState.IDLE;
    }

    void ToIdleState()
    {
        aiState = AIState.IDLE;
        anim.SetTrigger(HashIDs.hashID.IDLE);
    }
    
    void EnableBossHit1()
    {
        bossHit1.SetActive(true);
    }
    void DisableBossHit1()
    {
        bossHit1.SetActive(false);
    }
    void EnableBossHit2()
    {
        bossHit2.SetActive(true);
    }
    void EnableBossHit3()
    {
        // Every activation of bossHit3 also vibrates through GameplayEffectManager.instance.
        bossHit3.SetActive(true);
        GameplayEffectManager.instance.Vibrate();
    }
    void ToAttack3State()
    {
        aiState = AIState.ATTACK3;
    }

    void StopMovingOnKnockOff()
    {
        aiState = AIState.EMPTY;
    }

    void KnockOffToIdleState()
    {
        aiState = AIState.IDLE;
    }
    void Buff()
    {
        // The heal amount is decided inside bossHealthScript.Boss1BuffHealth.
        bossHealthScript.Boss1BuffHealth();
    }
    void ToBuffState()
    {
        aiState = AIState.BUFF;
    }
    public void AnimationHitEvent()
    {
        
    }
    public void MakeBossHit3Sound ()
    {
        GameController.instance.soundManager.MakeBoss1AtkSound(3);
    }
    public void MakeBossHit2Sound()
    {
        GameController.instance.soundManager.MakeBoss1AtkSound(2);
    }
    public void AnimationDieEvent()
    {
        anim.SetTrigger(HashIDs.hashID.DIE);
        aiState = AIState.DIE;
        // Passes boss id 1 and the current x. DIE then slides the boss back at knockOffMoveSpeed
        // each frame.
        GameController.instance.BossKilled(1, trans.localPosition.x);
    }
    void StartCombat()
    {
        // IDLE and the idle trigger are set before GameController.instance.StartCombat runs.
        aiState = AIState.IDLE;
        anim.SetTrigger(HashIDs.hashID.IDLE);
        GameController.instance.StartCombat();
    }
    public void MakeBossAppearSound()
    {
        GameController.instance.soundManager.MakeBossAppearSound(1);
    }
}
