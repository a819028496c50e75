/*
 * Runs the second boss on top of BossController, reusing its Update, fields and RangeToTarget. It
 * walks in under ACCOST until x drops below 8 and waits in EMPTY until StartCombat. It then
 * alternates IDLE and CHASE toward whichever attack nextAtk holds, drawing a new one after each
 * attack. Attack 1 uses the near reach attackRange.x, while attacks 2 and 3 use the far reach
 * attackRange.y. Shots from PhunDoc come from the bullet pool and report back through
 * BulletHitGround, which places poison water from a second pool.
 */
using UnityEngine;
using System.Collections;

public class Boss2Controller : BossController
{
    /// <summary>
    /// x is the reach of attack 1, and y is the reach of attacks 2 and 3.
    /// </summary>
    public Vector2 attackRange;
    public Vector2 delayAttack;
    public int nextAtk;
    public float pushSpeed;

    public GameObject bossHit1;
    public GameObject bossHit3;

    public GameObject[] bullet;

    public GameObject[] poisonWater;
    protected override void Awake()
    {
        base.Awake();
    }
    // Use this for initialization
    void Start ()
    {
        // The fight opens with attack 1.
        nextAtk = 1;
        GameController.instance.bossName.text = "DRAGON";
        anim.SetTrigger(HashIDs.hashID.MOVE);
    }
	
	// Update is called once per frame
	protected override void Update () {
        // ATTACK3 pushes the boss forward at pushSpeed, KNOCKOFF slides it back and still runs
        // base.Update, and DIE holds it still.
        switch (aiState)
        {
            case AIState.IDLE:
                IdleState();
                base.Update();
                break;
            case AIState.CHASE:
                ChaseState();
                base.Update();
                break;
            case AIState.ATTACK1:
                break;
            case AIState.ATTACK2:
                break;
            case AIState.ATTACK3:
                trans.Translate(pushSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
                break;
            case AIState.DIE:
                break;
            case AIState.ACCOST:
                trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
                if (trans.localPosition.x < 8)
                {
                    aiState = AIState.EMPTY;
                    anim.SetTrigger(HashIDs.hashID.APPEAR);
                }
                break;
            case AIState.KNOCKOFF:
                KnockOffState();
                base.Update();
                break;
            case AIState.EMPTY:
                break;
            default:
                base.Update();
                break;
        }   
	}
    
    /// <summary>
    /// When able, the boss attacks if nextAtk's reach covers the hero, and otherwise chases. On
    /// cooldown, attacks 2 and 3 start the chase only beyond attackRange.y + 2, while attack 1
    /// starts it beyond attackRange.x.
    /// </summary>
    void IdleState()
    {
        if (attackAble)
        {
            switch (nextAtk)
            {
                case 1:
                    if (RangeToTarget() < attackRange.x)
                    {
                        StartCoroutine(Attack(1));
                    }
                    else
                    {
                        aiState = AIState.CHASE;
                        anim.SetTrigger(HashIDs.hashID.MOVE);
                    }
                    break;
                case 2:
                    if (RangeToTarget() < attackRange.y)
                    {
                        StartCoroutine(Attack(2));
                    }
                    else
                    {
                        aiState = AIState.CHASE;
                        anim.SetTrigger(HashIDs.hashID.MOVE);
                    }
                    break;
                case 3:
                    if (RangeToTarget() < attackRange.y)
                    {
                        StartCoroutine(Attack(3));
                    }
                    else
                    {
                        aiState = AIState.CHASE;
                        anim.SetTrigger(HashIDs.hashID.MOVE);
                    }
                    break;
            }
        }
        else
        {
            switch (nextAtk)
            {
                case 1:
                    if (RangeToTarget() > attackRange.x)
                    {
                        aiState = AIState.CHASE;
                        anim.SetTrigger(HashIDs.hashID.MOVE);
                    }
                    break;
                default:
                    if (RangeToTarget() > attackRange.y + 2)
                    {
                        aiState = AIState.CHASE;
                        anim.SetTrigger(HashIDs.hashID.MOVE);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Attack 1 waits until the hero is 0.5 inside attackRange.x. On cooldown the boss halts under
    /// x for attack 1, or under y - 2 for the others. With y = 6 it stops under 4, and IdleState
    /// resumes chasing only beyond 8, leaving a gap between the two switches.
    /// </summary>
    void ChaseState()
    {
        trans.Translate(moveSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
        if (attackAble)
        {
            switch (nextAtk)
            {
                case 1:
                    if (RangeToTarget() < attackRange.x - 0.5f)
                    {
                        StartCoroutine(Attack(1));
                    }
                    break;
                default:
                    if (RangeToTarget() < attackRange.y)
                    {
                        StartCoroutine(Attack(nextAtk));
                    }
                    break;
            }
        }
        else
        {
            switch (nextAtk)
            {
                case 1:
                    if (RangeToTarget() < attackRange.x)
                    {
                        anim.SetTrigger(HashIDs.hashID.IDLE);
                        aiState = AIState.IDLE;
                    }
                    break;
                default:
                    if (RangeToTarget() < attackRange.y - 2)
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

    void ToIdleState()
    {
        aiState = AIState.IDLE;
        anim.SetTrigger(HashIDs.hashID.IDLE);
    }
    /// <summary>
    /// nextAtk is redrawn as soon as the attack starts. Int Random.Range(1, 4) gives 1, 2 or 3 with
    /// equal odds, so an attack can repeat. Attack 3 sits in EMPTY until ToAtk3State sets ATTACK3.
    /// </summary>
    IEnumerator Attack(int atkNumber)
    {
        anim.ResetTrigger(HashIDs.hashID.MOVE);
        switch (atkNumber)
        {
            case 1:
                aiState = AIState.ATTACK1;
                anim.SetTrigger(HashIDs.hashID.ATK1);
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
        nextAtk = Random.Range(1, 4);
        yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
        attackAble = true;
    }
    

    void EnableBossHit1()
    {
        bossHit1.SetActive(true);
    }
    void DisableBossHit1()
    {
        bossHit1.SetActive(false);
    }
    void ToAttack1State()
    {
        aiState = AIState.ATTACK1;
    }
    void PhunDoc()
    {
        // Fires the first inactive pooled bullet; if all are in flight none fires. The sound
        // plays either way.
        for(int i =0 ;i< bullet.Length; i++)
        {
            if (!bullet[i].activeSelf)
            {
                bullet[i].SetActive(true);
                break;
            }
        }
        MakeBoss2FunToxicSound();
    }
    void ToAtk3State()
    {
        // The push and bossHit3 start together; DisableHit3 switches the hit object off.
        aiState = AIState.ATTACK3;
        bossHit3.SetActive(true);
    }
    void DisableHit3()
    {
        bossHit3.SetActive(false);
    }


    public void AnimationHitEvent()
    {
        // Only StrikeHit hits make the boss react.
        if(HeroController.instance.StrikeHit)
        {
            StartCoroutine(KnockOff());
        }
    }
    /// <summary>
    /// Only idle or moving states are interrupted; during attacks, EMPTY, DIE or an earlier
    /// knock-off the coroutine ends at once. Otherwise the boss slides back for 0.15 s, then
    /// returns to IDLE.
    /// </summary>
    IEnumerator KnockOff()
    {
        switch(aiState)
        {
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
        // Passes boss id 2 and the current x; unlike the first boss, DIE does not move this one.
        GameController.instance.BossKilled(2,trans.localPosition.x);
    }
    /// <summary>
    /// Uses the first inactive poisonWater; if every entry is active, no puddle appears.
    /// </summary>
    public void BulletHitGround(Vector3 pos)
    {
        for (int i = 0; i < poisonWater.Length; i++)
        {
            if(!poisonWater[i].activeSelf)
            {
                poisonWater[i].transform.localPosition = pos;
                poisonWater[i].SetActive(true);
                return;
            }
        }
    }
    public void MakeBoss2NormalAttackSound()
    {
        GameController.instance.soundManager.MakeBoss2NormalAttackSound();
    }
    public void MakeBoss2FunToxicSound()
    {
        GameController.instance.soundManager.MakeBoss2FunToxicSound();
    }
    void StartCombat()
    {
        aiState = AIState.IDLE;
        anim.SetTrigger(HashIDs.hashID.IDLE);
        GameController.instance.StartCombat();
    }
    public void MakeBossAppearSound()
    {
        GameController.instance.soundManager.MakeBossAppearSound(2);
    }
}
