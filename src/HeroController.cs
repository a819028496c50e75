/*
 * Runs the player hero: it turns touch-button calls into a state machine held in playerState, and
 * drives the Animator, movement, combo chaining, damage values, power-ups, experience and the four
 * skill buttons from that state. Update moves the hero each frame according to the current state,
 * while public input methods such as Attack, PointerDownLeft and EventTriggerJump, and the private
 * methods listed under the animation-state headers, change that state. Base stats are copied from
 * heroStaff in OnEnable and then raised and lowered by timed power-ups and the fourth skill.
 * Damage for each hit or skill is written into alternativeDamage just before it lands. Level-ups,
 * the experience bar, cooldown covers and countdown texts are kept in step with heroStaff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
#pragma warning disable 0618                    //For enable SetNativeSize that is obsolete to avoid warning 


/// <summary>
/// Lớp register input và điều khiển trạng thái các nhân vật
/// </summary>
public class HeroController : MonoBehaviour
{
    /// <summary>
    /// Static handle to the hero, set in Awake and cleared in OnDestroy; if a second hero wakes, it
    /// replaces the first.
    /// </summary>
    public static HeroController instance;                                      //Reference

    /// <summary>
    /// Source of base stats, skill levels, skill damage and cooldowns, armor set level and
    /// experience. GetStaffData copies some of these into local fields, while the skill, power-up
    /// and level-up code reads the rest directly from it every time.
    /// </summary>
    public HeroStaff heroStaff;

    [HideInInspector]
    public PlayerHealth playerHealth;

    private ShakeObject shakeCam;
    public SoundManager soundManager;

    private Animator anim;                                  //Animator component

    private Transform trans;                                //Transform component

    private BoxCollider2D box2D;                            //BoxCollider2D component

    /// <summary>
    /// clampX.x is the lowest and clampX.y the highest local X position the hero may stand at.
    /// </summary>
    [SerializeField]
    private Vector2 clampX;                                 //Clamp giới hạn đường đi

    //Cờ
    private bool leftDowned;
    /// <summary>
    /// Set by the pointer-down handlers and cleared together in PointerUp. FinishAttack and
    /// JumpToIdleState read them to decide whether to walk on after an attack or a landing instead
    /// of going idle.
    /// </summary>
    private bool rightDowned;
    /// <summary>
    /// Combo queue flags: cb1 marks the first hit as playing, and cb2 to cb4 mark that the next hit
    /// was requested before the current one finished. FinishAttack consumes them one step at a
    /// time.
    /// </summary>
    private bool cb1;
    private bool cb2;
    private bool cb3;
    private bool cb4;

    /// <summary>
    /// Worked out in OnTriggerEnter2D from which side the touching collider is on. Hit uses it to
    /// pick the animation, and the HIT branch of Update uses it to pick the drift direction.
    /// </summary>
    [HideInInspector]
    public bool hitFromBehind;                              //Gắn cho hit state

    public bool isStrikeHit;                                //Bật nếu hero cứ vào trận (task)

    public GameObject imageLevelUp;

    public GameObject skill1Obj;

    public GameObject playerHit;
    public GameObject strikeHit;

    public PlayerState playerState;

    public Transform skill2Obj;
    public Transform skill3Obj;

    [Header("Các chỉ số của nhân vật")]
    [SerializeField] private int damage;                        //Lượng damage cơ bản
    [SerializeField] private int alternativeDamage;             //Lượng damage có thể có (nhân đôi, ...), phụ thuộc vào animation state
    [SerializeField] private float critChance;                  //% chí mạng
    [SerializeField] private float moveSpeed;                   //Tốc độ di chuyển   (speed = x/s)
    [SerializeField] private int currentExp;                    //exp hiện tại của nhân vật dùng để lên level
    [SerializeField] private int levelExp;                      //exp của level hiện tại
    /// <summary>
    /// Guard that is true while the EditStaffOnLevelUp coroutine runs, so that further EXP pickups
    /// do not start a second coroutine before levelExp is refreshed.
    /// </summary>
    private bool levelingUp;

    public float jumpSpeed;                                     //Tốc độ nhảy

    /// <summary>
    /// UI hiển thị level exp lên player info
    /// </summary>
    [Header("UI Player Info")]
    public Text textLevel;
    public Image playerExpBar;

    public GroupPowerUpIconManager groupPowerUpIconManager;

    public Image imageHead;
    public Sprite[] spriteHead;

    /// <summary>
    /// UI Skill pack
    /// </summary>
    [Header("UI Controller")]
    public Image skill1DelayCover;
    public Image skill2DelayCover;
    public Image skill3DelayCover;
    public Image skill4DelayCover;

    public Image imageSkill1;
    public Image imageSkill2;
    public Image imageSkill3;
    public Image imageSkill4;

    public Text[] textSkillCooldown;

    /// <summary>
    /// Bonus Images
    /// </summary>
    [Header("Boost Effect Objects")]
    public GameObject damageBoost;
    public GameObject armorBoost;
    public GameObject speedBoost;
    public GameObject critBoost;

    ///Khai báo bonus boolean
    bool bonusDamage, bonusArmor, bonusSpeed, bonusCrit;

    ///Khai báo bonus số lượng
    private int bonusDamageValue;
    private int bonusArmorValue;
    private float bonusSpeedValue;
    private float bonusCritValue;
    /// <summary>
    /// The speed the fourth skill actually added after the cap of 7, so that DisablePala removes
    /// exactly that amount.
    /// </summary>
    private float speedBonusByPala;

    /// <summary>
    /// Raised by BossAppear to lock or unlock the on-screen controls, and by EditStaffOnLevelUp
    /// when a level is gained.
    /// </summary>
    public UnityEvent blockControllerEvent = new UnityEvent();
    public UnityEvent unlockControllerEvent = new UnityEvent();
    public UnityEvent levelUpEvent = new UnityEvent();

    /// <summary>
    /// Toggled by CanAttackOnJump and CannotAttackOnJump. Both Attack and EventTriggerJump need it
    /// to be true to switch from JUMP to JUMPATK.
    /// </summary>
    private bool canAttackOnJump;

    /// <summary>
    /// Component lookups and the static instance must be ready before OnEnable and Start use them.
    /// The armor skin and the skill button hit-targets are set up here from heroStaff.
    /// </summary>
    private void Awake()
    {
        anim = GetComponent<Animator>();                                        //Chỉ định Animator

        box2D = GetComponent<BoxCollider2D>();                                  //Chỉ định BoxCollider2D

        trans = GetComponent<Transform>();                                      //Chỉ định Transform

        shakeCam = Camera.main.GetComponent<ShakeObject>();

        playerHealth = GetComponent<PlayerHealth>();

        instance = this;

        SetArmorSuit();

        SetActiveControlButton();
    }

    /// <summary>
    /// Runs each time the hero is enabled. It reloads stats from heroStaff and readies the button
    /// of every skill with a level above zero: the image takes touches again and its cooldown cover
    /// is emptied. Locked skills keep their cover as it was.
    /// </summary>
    private void OnEnable()
    {
        GetStaffData();

        if (heroStaff.LevelSkill1 > 0)
        {

            imageSkill1.raycastTarget = true;

            skill1DelayCover.fillAmount = 0f;
        }

        if (heroStaff.LevelSkill2 > 0)
        {

            imageSkill2.raycastTarget = true;

            skill2DelayCover.fillAmount = 0f;
        }

        if (heroStaff.LevelSkill3 > 0)
        {

            imageSkill3.raycastTarget = true;

            skill3DelayCover.fillAmount = 0f;
        }

        if (heroStaff.LevelSkill4 > 0)
        {

            imageSkill4.raycastTarget = true;

            skill4DelayCover.fillAmount = 0f;
        }
    }

    void Start()                                                                //Start hero
    {
        anim.SetTrigger(HashIDs.hashID.IDLE);

        // BonusSomething.bonus is a static event, so the handler is removed again in OnDestroy.
        // The boss event handler is removed in Die.
        BonusSomething.bonus += TriggerBonus;

        GameController.instance.bossAppearEvent += BossAppear;
    }

    void Update()                                                               //Điều khiển hành động nhân vật theo trạng thái
    {
        bool isTrue = true;

        // The clamp runs before this frame's movement, so the hero can stand past a limit by at
        // most one frame's step until the next Update pulls it back.
        ClampPosition();

        switch (playerState)
        {
            case PlayerState.IDLE:
                break;

            case PlayerState.ATK1:
            case PlayerState.ATK2:
            case PlayerState.ATK3:
            case PlayerState.ATK4:
                break;

            // While being hit the hero drifts at 0.7 units per second: away from its facing when
            // hit from the front, and toward its facing when hit from behind.
            case PlayerState.HIT:
                if (!hitFromBehind)
                {
                    trans.Translate(0.7f * (-trans.localScale.x) * Time.deltaTime, 0f, 0f);
                }
                else if (hitFromBehind == isTrue)
                {
                    trans.Translate(0.7f * trans.localScale.x * Time.deltaTime, 0f, 0f);
                }
                break;

            case PlayerState.MOVE:
                MoveState();
                break;

            // JUMP and JUMPATK both carry the hero forward along its facing at jumpSpeed. The
            // EMPTY state set by Jump keeps it still until ToJumpState switches to JUMP.
            case PlayerState.JUMP:
                trans.Translate(jumpSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
                break;

            case PlayerState.JUMPATK:
                trans.Translate(jumpSpeed * trans.localScale.x * Time.deltaTime, 0, 0);
                break;

            // The factor of -6 moves the hero backward, against its facing, at 6 units per second.
            // PushedOff turns the hero first, so this drift follows the sign of its rotateX
            // argument.
            case PlayerState.KNOCKOFF:
                trans.Translate(-6.0f * trans.localScale.x * Time.deltaTime, 0f, 0f);
                break;

            case PlayerState.EMPTY:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The sign of localScale.x gives the direction and moveSpeed gives units per second. For
    /// example, a scale of -1 and a speed of 3 move the hero 0.05 units left in a 1/60 s frame.
    /// </summary>
    void MoveState()                                                                        //Hàm di chuyển chung, bên phải trans.localScale.x = 1, bên trái scale.x = -1
    {
        if (trans.localScale.x < 0)
        {
            trans.Translate(-moveSpeed * Time.deltaTime, 0, 0);
        }
        else
            trans.Translate(moveSpeed * Time.deltaTime, 0, 0);
    }

    void ClampPosition()                                                                    //Giới hạn vị trí theo trục X
    {
        if (trans.localPosition.x < clampX.x)
        {
            trans.localPosition = new Vector3(clampX.x, trans.localPosition.y, trans.localPosition.z);
        }
        else if (trans.localPosition.x > clampX.y)
        {
            trans.localPosition = new Vector3(clampX.y, trans.localPosition.y, trans.localPosition.z);
        }
    }

    /// <summary>
    /// Starting from IDLE or MOVE this begins hit 1. During a combo it only queues the next hit,
    /// and in the air it switches to a jump attack when that is allowed.
    /// </summary>
    public void Attack()                                                                              //Hàm Attack, sẽ thay đổi action state ở đây 
    {
        switch (playerState)
        {
            case PlayerState.IDLE:
                playerState = PlayerState.ATK1;
                anim.ResetTrigger(HashIDs.hashID.IDLE);
                anim.ResetTrigger(HashIDs.hashID.MOVE);
                anim.SetTrigger(HashIDs.hashID.ATK1);
                cb1 = true;
                break;

            case PlayerState.ATK1:
            case PlayerState.ATK2:
            case PlayerState.ATK3:
            case PlayerState.ATK4:
                // Only one hit can be queued ahead. While hit 1 plays, cb1 stays true, so any
                // number of taps only set cb2. After FinishAttack(1) clears cb1, a tap sets cb3
                // through the next branch, and so on.
                if (cb1)
                {
                    cb2 = true;
                }
                else if (cb2)
                {
                    cb3 = true;
                }
                else if (cb3)        //Tránh bug, chỉ 4 combo đã dính trúng địch
                {
                    cb4 = true;
                }
                break;

            case PlayerState.JUMP:
                if (canAttackOnJump)
                {
                    anim.SetTrigger(HashIDs.hashID.JUMPATK);
                    playerState = PlayerState.JUMPATK;
                }
                break;

            // Unlike the IDLE branch, this one does not reset the IDLE and MOVE triggers before
            // firing ATK1.
            case PlayerState.MOVE:
                playerState = PlayerState.ATK1;
                anim.SetTrigger(HashIDs.hashID.ATK1);
                cb1 = true;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Records whether a touching collider is behind the hero. Example: the other collider is to
    /// the right and the hero faces left (scale.x &lt; 0), so hitFromBehind becomes true. Had the
    /// hero faced right, it would be false.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.position.x > trans.position.x)
        {
            hitFromBehind = trans.localScale.x < 0 ? true : false;
        }
        else
        {
            hitFromBehind = trans.localScale.x > 0 ? true : false;
        }
    }

    /// <summary>
    /// Clearing the combo first makes FinishAttack fall through to idle instead of playing a queued
    /// hit after the hero is struck.
    /// </summary>
    public void Hit()                                              //Hit state chung
    {
        ResetCombo();

        if (hitFromBehind)
        {
            anim.SetTrigger(HashIDs.hashID.HITBEHIND);
        }
        else
        {
            anim.SetTrigger(HashIDs.hashID.HITFRONT);
        }

        playerState = PlayerState.HIT;

        soundManager.MakePlayerSound(PlayerState.HIT);
    }

    /// <summary>
    /// EMPTY stops Update from moving the hero, and none of the input methods in this class act in
    /// that state. Unsubscribing from the boss event keeps BossAppear from putting the hero back
    /// into IDLE after death.
    /// </summary>
    public void Die()                                              //Die state
    {
        anim.SetTrigger(HashIDs.hashID.DIE);

        soundManager.MakePlayerSound(PlayerState.DIE);

        playerState = PlayerState.EMPTY;

        GameController.instance.slowMotionEvent.Invoke();

        Camera.main.GetComponent<CamFollow>().SlowMotionEvent(trans.position.x);

        GameController.instance.GameOver = true;

        GameController.instance.bossAppearEvent -= BossAppear;
    }

    /// <summary>
    /// Clears only the attack, move, idle and two hit triggers, so a skill does not start and then
    /// run into a trigger that was still queued. The jump, skill, die and knockoff triggers are
    /// left alone.
    /// </summary>
    public void ResetAllAnimationTrigger()
    {
        anim.ResetTrigger(HashIDs.hashID.ATK1);
        anim.ResetTrigger(HashIDs.hashID.ATK2);
        anim.ResetTrigger(HashIDs.hashID.ATK3);
        anim.ResetTrigger(HashIDs.hashID.ATK4);
        anim.ResetTrigger(HashIDs.hashID.MOVE);
        anim.ResetTrigger(HashIDs.hashID.IDLE);
        anim.ResetTrigger(HashIDs.hashID.HITBEHIND);
        anim.ResetTrigger(HashIDs.hashID.HITFRONT);
    }

    /// <summary>
    /// The flag is always recorded, but the hero only turns and starts walking from IDLE. In any
    /// other state the held direction is picked up later by FinishAttack or JumpToIdleState.
    /// </summary>
    public void PointerDownLeft()
    {
        leftDowned = true;
        switch (playerState)
        {
            case PlayerState.IDLE:
                TurnLeftOrRight(true);
                anim.ResetTrigger(HashIDs.hashID.IDLE);
                anim.SetTrigger(HashIDs.hashID.MOVE);
                playerState = PlayerState.MOVE;
                MoveState();
                break;

            default:
                break;
        }
    }

    public void PointerDownRight()
    {
        rightDowned = true;
        switch (playerState)
        {
            case PlayerState.IDLE:
                TurnLeftOrRight(false);
                anim.ResetTrigger(HashIDs.hashID.IDLE);
                anim.SetTrigger(HashIDs.hashID.MOVE);
                playerState = PlayerState.MOVE;
                MoveState();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only a walking hero returns to idle. Both direction flags are cleared whatever the state, so
    /// releasing during an attack stops the hero from walking on afterward.
    /// </summary>
    public void PointerUp()
    {
        switch (playerState)
        {
            case PlayerState.MOVE:
                playerState = PlayerState.IDLE;
                anim.SetTrigger(HashIDs.hashID.IDLE);
                break;

            default:
                break;
        }

        leftDowned = false;
        rightDowned = false;
    }

    /// <summary>
    /// From the ground, a jump needs a direction held down. In the air, pressing jump again acts
    /// like Attack and starts a jump attack when canAttackOnJump allows it.
    /// </summary>
    public void EventTriggerJump()
    {
        switch (playerState)
        {
            case PlayerState.MOVE:
                if (leftDowned || rightDowned)
                {
                    Jump();
                }

                break;

            case PlayerState.IDLE:
                if (leftDowned || rightDowned)
                {
                    Jump();
                }
                break;

            case PlayerState.JUMP:
                if (canAttackOnJump)
                {
                    anim.SetTrigger(HashIDs.hashID.JUMPATK);
                    playerState = PlayerState.JUMPATK;
                }
                break;
        }
    }

    /// <summary>
    /// The argument is the number of the hit that just ended. A held direction takes priority and
    /// turns the combo into walking, dropping the next queued hit. Otherwise a queued next hit
    /// plays, or the hero goes idle.
    /// </summary>
    public void FinishAttack(int atk)                                               //Kết thúc 1 combo attack, kiểm tra cờ để turn hoặc back về Idle state
    {
        // Example: while hit 1 plays, a tap sets cb2. FinishAttack(1) with no direction held fires
        // ATK2 and clears cb1. playerState stays ATK1, which Attack treats the same as the other
        // attack states.
        switch (atk)
        {
            case 1:
                if (rightDowned)
                {
                    TurnLeftOrRight(false);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                    cb2 = false;
                }
                else if (leftDowned)
                {
                    TurnLeftOrRight(true);
                    playerState = PlayerState.MOVE;

                    anim.SetTrigger(HashIDs.hashID.MOVE);
                    cb2 = false;
                }
                else if (cb2)
                {
                    anim.SetTrigger(HashIDs.hashID.ATK2);
                }
                else
                {
                    anim.SetTrigger(HashIDs.hashID.IDLE);
                    playerState = PlayerState.IDLE;
                }
                cb1 = false;
                break;

            case 2:
                if (rightDowned)
                {
                    TurnLeftOrRight(false);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                    cb3 = false;
                }
                else if (leftDowned)
                {
                    TurnLeftOrRight(true);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                    cb3 = false;
                }
                else if (cb3)
                {
                    anim.SetTrigger(HashIDs.hashID.ATK3);
                }
                else
                {
                    anim.SetTrigger(HashIDs.hashID.IDLE);
                    playerState = PlayerState.IDLE;
                }
                cb2 = false;
                break;

            case 3:
                if (rightDowned)
                {
                    TurnLeftOrRight(false);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                    cb4 = false;
                }
                else if (leftDowned)
                {
                    TurnLeftOrRight(true);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                    cb4 = false;
                }
                else if (cb4)
                {
                    anim.SetTrigger(HashIDs.hashID.ATK4);
                }
                else
                {
                    anim.SetTrigger(HashIDs.hashID.IDLE);
                    playerState = PlayerState.IDLE;
                }
                cb3 = false;
                break;

            // The last hit has nothing to chain into, so it always ends in walking or idle.
            case 4:
                if (rightDowned)
                {
                    TurnLeftOrRight(false);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                }
                else if (leftDowned)
                {
                    TurnLeftOrRight(true);
                    playerState = PlayerState.MOVE;
                    anim.SetTrigger(HashIDs.hashID.MOVE);
                }
                else
                {
                    playerState = PlayerState.IDLE;
                    anim.SetTrigger(HashIDs.hashID.IDLE);
                }
                cb4 = false;
                break;

            default:
                break;
        }
    }

    public void ResetCombo()
    {
        cb1 = false;
        cb2 = false;
        cb3 = false;
        cb4 = false;
    }

    void EnableCollider()                                                           //Bật collider khi combat được một lượng time nhất định
    {
        box2D.enabled = true;
    }

    void DisableCollider()                                                          //Tắt Collider
    {
        box2D.enabled = false;
    }

    /// <summary>
    /// isStrikeHit is also set by EnableHitStrike and the skill damage methods, and cleared when
    /// skill 3 starts.
    /// </summary>
    public void EnableStrikeHit()
    {
        isStrikeHit = true;
    }

    public void DisableStrikeHit()
    {
        isStrikeHit = false;
    }

    /// <summary>
    /// Enters the first attack without touching the combo flags, unlike Attack.
    /// </summary>
    public void ToAttackState()                                                           //Chuyển trạng thái sang ATK1
    {
        playerState = PlayerState.ATK1;
        anim.ResetTrigger(HashIDs.hashID.IDLE);
        anim.SetTrigger(HashIDs.hashID.ATK1);
    }

    public void ToJumpState()                                                               //Chuyển trạng thái sang JUMP
    {
        playerState = PlayerState.JUMP;
    }

    /// <summary>
    /// ==================================================Các hàm trigger từ animation State=======================================
    /// </summary>

    void Jump()                                                                     //Hàm trigger animation
    {
        // The hero stays in EMPTY, and so does not move sideways, until ToJumpState switches it to
        // JUMP.
        anim.SetTrigger(HashIDs.hashID.JUMP);
        playerState = PlayerState.EMPTY;

        soundManager.MakePlayerSound(PlayerState.JUMP);
    }

    private void EnableHit()
    {
        playerHit.SetActive(true);
    }

    /// <summary>
    /// Each hit scales the base damage with integer division. For damage 15, hits 1 to 4 give 7, 10
    /// (105 / 10), 15 and 22.
    /// </summary>
    private void GetDamageHit1()
    {
        alternativeDamage = damage / 2;
    }

    private void GetDamageHit2()
    {
        alternativeDamage = damage * 7 / 10;
    }

    private void GetDamageHit3()
    {
        alternativeDamage = damage;
    }

    private void GetDamageHit4()
    {
        alternativeDamage = damage * 3 / 2;
    }

    private void GetDamageSkill()
    {
        alternativeDamage = damage;
    }

    /// <summary>
    /// Also turns on strikeHit, while EnableHit only turns on playerHit.
    /// </summary>
    private void EnableHitStrike()
    {
        isStrikeHit = true;
        strikeHit.SetActive(true);
    }

    private void DisableHit()
    {
    }

    /// <summary>
    /// Flips the X scale only when the hero faces the other way, so calling it for the side already
    /// faced does nothing. The Z scale is always set to 1.
    /// </summary>
    void TurnLeftOrRight(bool left)
    {
        if (left)
        {
            if (trans.localScale.x > 0)
            {
                trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, 1);       // Quay mặt bé Thô sang trái
            }
        }
        else
        {
            if (trans.localScale.x < 0)
            {
                trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, 1);       // Quay mặt bé Thô sang phải
            }
        }
    }

    /// <summary>
    /// Returns straight to idle, ignoring any held direction.
    /// </summary>
    void ToIdleState()
    {
        playerState = PlayerState.IDLE;
        anim.SetTrigger(HashIDs.hashID.IDLE);
    }

    /// <summary>
    /// On landing, a held direction resumes walking, with right taking priority over left when both
    /// are held.
    /// </summary>
    void JumpToIdleState()
    {
        if (rightDowned == true)
        {
            TurnLeftOrRight(false);
            playerState = PlayerState.MOVE;
            anim.SetTrigger(HashIDs.hashID.MOVE);
        }
        else if (leftDowned == true)
        {
            TurnLeftOrRight(true);
            playerState = PlayerState.MOVE;
            anim.SetTrigger(HashIDs.hashID.MOVE);
        }
        else
        {
            playerState = PlayerState.IDLE;
            anim.SetTrigger(HashIDs.hashID.IDLE);
        }

        MakeStepSound();
    }

    /// <summary>
    /// Getter and Setter status variables
    /// </summary>
    public int Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    public int AlternativeDamage
    {
        get { return alternativeDamage; }
        set { alternativeDamage = value; }
    }

    public float MoveSpeed
    {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }

    public float CritChance
    {
        get { return critChance; }
        set { critChance = value; }
    }

    public int CurrentExp
    {
        get
        {
            return currentExp;
        }

        set
        {
            currentExp = value;
        }
    }

    /// <summary>
    /// ClampX can be changed at runtime; ClampPosition reads the new limits on the next frame.
    /// </summary>
    public Vector2 ClampX
    {
        get
        {
            return clampX;
        }

        set
        {
            clampX = value;
        }
    }

    public bool StrikeHit
    {
        get
        {
            return isStrikeHit;
        }
        set
        {
            isStrikeHit = value;
        }
    }

    // ==============================================================        Xử lý Power Up

    /// <summary>
    ///     Hàm trigger event khi ăn power up gọi OK
    /// </summary>
    /// <param name="obj"></param>
    /// Loại power up
    /// <param name="bonusValue"></param>
    /// Lượng power up tăng thêm (% hoặc trực tiếp)
    /// <param name="durationTime"></param>
    /// Thời gian hiệu ứng power up
    public void TriggerBonus(Bonus obj, int bonusValue, int durationTime)
    {
        // COIN, EXP and HEALTH take effect at once. Every other bonus type becomes a timed
        // power-up.
        switch (obj)
        {
            case Bonus.COIN:
                GameController.instance.gameData.TotalCoin += bonusValue;
                soundManager.MakeGotPackCoinSound();
                break;

            case Bonus.EXP:
                // Both heroStaff and the local copy are raised. The level-up check compares
                // against levelExp, which the coroutine only refreshes after heroStaff has
                // levelled.
                heroStaff.CurrentExp += bonusValue;
                CurrentExp += bonusValue;
                if (heroStaff.CurrentExp >= levelExp && !levelingUp)
                {
                    // EXP pickups arriving before the coroutine refreshes levelExp start no
                    // second level-up coroutine.
                    StartCoroutine(EditStaffOnLevelUp());
                }
                // The bar uses heroStaff.LevelExp, which can still be the old threshold while the
                // coroutine runs; Image.fillAmount stays within 0 to 1.
                playerExpBar.fillAmount = heroStaff.CurrentExp / (float)heroStaff.LevelExp;
                break;

            case Bonus.HEALTH:
                // bonusValue is a percentage of maximum health. For example, 20 with MaxHeath 500
                // heals 100, computed with integer division.
                int healthValue = bonusValue * playerHealth.MaxHeath / 100;
                playerHealth.ChangingHealth(healthValue);
                soundManager.MakeGotItemSound();
                break;

            default:
                // Each pickup runs its own coroutine, so two of the same type run side by side.
                StartCoroutine(PowerUp(obj, bonusValue, durationTime));
                break;
        }
    }

    /// <summary>
    /// This is the immediate level-up path. Unlike the coroutine, it does not refill health or
    /// raise levelUpEvent; the leftover exp and the next level's threshold carry on.
    /// </summary>
    public void BonusExp(int bonusValue)                                                        //Add exp, lên level, gọi trong BonusExp
    {
        heroStaff.CurrentExp += bonusValue;
        CurrentExp += bonusValue;
        // Only one level is gained per call, even if bonusValue covers more than one threshold.
        if (heroStaff.CurrentExp >= levelExp)
        {
            heroStaff.EditStaffOnLevelUp();
            levelExp = heroStaff.LevelExp;
            CurrentExp = heroStaff.CurrentExp;
            textLevel.text = heroStaff.Level.ToString();
            GameController.instance.textLevelWin.text = "Lv. " + textLevel.text;
            GameController.instance.imageLevelUp.SetActive(true);
        }
        playerExpBar.fillAmount = heroStaff.CurrentExp / (float)heroStaff.LevelExp;
    }

    /// <summary>
    /// Applies a buff, waits duration seconds, then removes it. bonusFactor is used only for speed;
    /// the other buffs add the hero's own base value from heroStaff.
    /// </summary>
    IEnumerator PowerUp(Bonus obj, int bonusFactor, int duration)                               //Hàm xử lý một bonus
    {
        soundManager.MakeGotItemSound();

        groupPowerUpIconManager.ShowEffectTimer(obj, duration);

        switch (obj)
        {
            case Bonus.DAMAGE:
                bonusDamage = true;
                // Adding heroStaff.Damage doubles the base damage for the duration, plus any other
                // bonus already on it.
                bonusDamageValue = heroStaff.Damage;
                Damage += bonusDamageValue;
                damageBoost.SetActive(true);
                // Each buff is removed by subtracting the stored value after the wait. A second
                // pickup of the same type overwrites the stored value while the first coroutine is
                // still waiting; the speed bonus keeps its own amount, since a capped one differs.
                yield return new WaitForSeconds(duration);
                bonusDamage = false;
                Damage -= bonusDamageValue;
                break;

            case Bonus.ARMOR:
                bonusArmor = true;
                bonusArmorValue = heroStaff.Armor;
                playerHealth.Armor += bonusArmorValue;
                armorBoost.SetActive(true);
                yield return new WaitForSeconds(duration);
                bonusArmor = false;
                playerHealth.Armor -= bonusArmorValue;
                break;

            case Bonus.SPEED:
                bonusSpeed = true;
                // Example: base speed 5, factor 60 gives +3. MoveSpeed would be 8, so 1 is taken
                // off the bonus, leaving 2, and MoveSpeed is set to 7. After the wait, 2 is
                // subtracted.
                bonusSpeedValue = bonusFactor * heroStaff.MoveSpeed / 100;
                MoveSpeed += bonusSpeedValue;
                if (MoveSpeed > 7)
                {
                    bonusSpeedValue -= MoveSpeed - 7f;
                    MoveSpeed = 7f;
                }
                float speedApplied = bonusSpeedValue;
                speedBoost.SetActive(true);
                yield return new WaitForSeconds(duration);
                bonusSpeed = false;
                MoveSpeed -= speedApplied;
                break;

            case Bonus.CRIT:
                bonusCrit = true;
                bonusCritValue = heroStaff.CritChance;
                CritChance += bonusCritValue;
                critBoost.SetActive(true);
                yield return new WaitForSeconds(duration);
                bonusCrit = false;
                CritChance -= bonusCritValue;
                break;
        }

    }

    /// <summary>
    /// Overwrites damage, speed and crit with the base values, so any bonus active before the hero
    /// was disabled is dropped here.
    /// </summary>
    private void GetStaffData()             //Lấy data của hero từ file heroStaff liên kết vào biến data của hero controller
    {
        Damage = heroStaff.Damage;

        MoveSpeed = heroStaff.MoveSpeed;

        CritChance = heroStaff.CritChance;

        levelExp = heroStaff.LevelExp;

        CurrentExp = heroStaff.CurrentExp;

        textLevel.text = heroStaff.Level.ToString();

        // Both sides are cast to float so the ratio is not cut to 0 by integer division.
        playerExpBar.fillAmount = (float)heroStaff.CurrentExp / (float) heroStaff.LevelExp;

        //Lấy các power up ^.+

        GetComponent<GetBoughtPowers>().GetPowerUpOnStart();
    }

    /// <summary>
    /// The delay covers sit over the skill images, so unlocked skills stop the cover from catching
    /// touches, letting them reach the image underneath. Covers of locked skills keep blocking
    /// input.
    /// </summary>
    private void SetActiveControlButton()
    {
        if (heroStaff.LevelSkill1 > 0)
        {
            skill1DelayCover.raycastTarget = false;
        }

        if (heroStaff.LevelSkill2 > 0)
        {
            skill2DelayCover.raycastTarget = false;
        }

        if (heroStaff.LevelSkill3 > 0)
        {
            skill3DelayCover.raycastTarget = false;
        }

        if (heroStaff.LevelSkill4 > 0)
        {
            skill4DelayCover.raycastTarget = false;
        }
    }

    /// <summary>
    /// Armor set levels 0 to 5 pick a skin; any other value keeps the current initialSkinName.
    /// spriteHead is indexed by the same level, so it needs one sprite per level.
    /// </summary>
    private void SetArmorSuit()
    {
        SkeletonAnimator ani = GetComponent<SkeletonAnimator>();

        switch (heroStaff.ArmorSetLevel)
        {
            case 0:
                ani.initialSkinName = "basic";
                break;

            case 1:
                ani.initialSkinName = "A1";
                break;

            case 2:
                ani.initialSkinName = "A2";
                break;

            case 3:
                ani.initialSkinName = "A3";
                break;

            case 4:
                ani.initialSkinName = "A4";
                break;

            case 5:
                ani.initialSkinName = "A5";
                break;

            default:
                break;
        }

        // The Spine skeleton is rebuilt so the newly set initialSkinName takes effect.
        ani.Reset();

        imageHead.sprite = spriteHead[heroStaff.ArmorSetLevel];
        imageHead.SetNativeSize();
    }

    /// <summary>
    /// Spreads the level-up over several physics steps. Raising the level in heroStaff, refreshing
    /// the local threshold and exp, updating the UI, refilling health and updating the win-screen
    /// text each wait for the next FixedUpdate.
    /// </summary>
    IEnumerator EditStaffOnLevelUp()
    {
        imageLevelUp.SetActive(true);
        levelingUp = true;

        levelUpEvent.Invoke();

        yield return new WaitForFixedUpdate();

        heroStaff.EditStaffOnLevelUp();

        yield return new WaitForFixedUpdate();

        // The guard is cleared only once levelExp holds the new threshold, so a pickup after this
        // point is compared against the right value.
        levelExp = heroStaff.LevelExp;
        levelingUp = false;

        CurrentExp = heroStaff.CurrentExp;

        yield return new WaitForFixedUpdate();

        textLevel.text = heroStaff.Level.ToString();
        playerExpBar.fillAmount = heroStaff.CurrentExp / (float)heroStaff.LevelExp;

        yield return new WaitForFixedUpdate();

        // A level-up fully refills health, which the immediate BonusExp path does not do.
        playerHealth.CurrentHealth = playerHealth.MaxHeath;
        textLevel.text = heroStaff.Level.ToString();

        yield return new WaitForFixedUpdate();

        GameController.instance.textLevelWin.text = "Lv. " + heroStaff.Level.ToString();
    }

    /// <summary>
    /// Active skill
    /// </summary>
    public void EventTriggerSkill1()
    {
        // Skills can only start from IDLE or MOVE, so they never cut into attacks, hits, jumps or
        // another skill.
        if (!(playerState == PlayerState.IDLE || playerState == PlayerState.MOVE))
            return;

        ResetAllAnimationTrigger();

        anim.SetTrigger(HashIDs.hashID.SKILL1);

        playerState = PlayerState.SKILL1;

        // The button stays unclickable until the cooldown tween finishes and FinishFillCover1
        // turns it back on.
        imageSkill1.raycastTarget = false;

        float coldDownTime = heroStaff.Skill1Delay;

        // The cover's fill runs from 1 down to 0 over the cooldown time in seconds, then
        // OnComplete re-enables the button.
        DOTween.To(() => 1f, x => skill1DelayCover.fillAmount = x, 0f, coldDownTime).OnComplete(FinishFillCover1);

        StartCoroutine(ShowSkillTextCooldown(1, coldDownTime));
    }

    void FinishFillCover1()
    {
        imageSkill1.raycastTarget = true;
    }

    void GetSkill1Damage()
    {
        // Skill damage is added to this hit's damage only, so a hit that cuts the animation short
        // before DisableSkill1 leaves the hero's damage as it was.
        isStrikeHit = true;
        alternativeDamage = damage + heroStaff.Skill1Damage;
    }

    /// <summary>
    /// Shows the skill effect and fires vibration, a camera shake coroutine and the skill sound
    /// together.
    /// </summary>
    void EnableSkill1()
    {
        skill1Obj.SetActive(true);
        GameplayEffectManager.instance.Vibrate();
        StartCoroutine(shakeCam.Shake());

        soundManager.MakePlayerSound(PlayerState.SKILL1);
    }

    /// <summary>
    /// Puts per-hit damage back to the unmodified base once the skill ends.
    /// </summary>
    void DisableSkill1()
    {
        alternativeDamage = damage;
    }

    void MakeSkill1ASound()
    {
        soundManager.MakeSkill1ASound();
    }

    void MakeSkill2BSound()
    {
        soundManager.MakePlayerSound(PlayerState.SKILL1);
    }

    public void EventTriggerSkill2()
    {
        if (!(playerState == PlayerState.IDLE || playerState == PlayerState.MOVE))
            return;

        // The effect copies the hero's facing and position at the moment the skill is triggered.
        skill2Obj.localScale = trans.localScale;
        skill2Obj.localPosition = trans.localPosition;

        ResetAllAnimationTrigger();

        anim.SetTrigger(HashIDs.hashID.SKILL2);

        playerState = PlayerState.SKILL2;

        imageSkill2.raycastTarget = false;

        float coldDownTime = heroStaff.Skill2Delay;

        DOTween.To(() => 1f, x => skill2DelayCover.fillAmount = x, 0f, coldDownTime).OnComplete(FinishFillCover2);

        soundManager.MakePlayerSound(PlayerState.SKILL2);

        StartCoroutine(ShowSkillTextCooldown(2, coldDownTime));
    }

    void FillSkill2DelayCover(float value)
    {
        skill2DelayCover.fillAmount = value;
    }

    void FinishFillCover2()
    {
        imageSkill2.raycastTarget = true;
    }

    void GetSkill2Damage()
    {
        isStrikeHit = true;
        alternativeDamage = damage + heroStaff.Skill2Damage;
    }

    void EnableSkill2()
    {
        skill2Obj.gameObject.SetActive(true);
    }

    void DisableSkill2()
    {
        alternativeDamage = damage;
    }

    public void EventTriggerSkill3()
    {
        if (!(playerState == PlayerState.IDLE || playerState == PlayerState.MOVE))
            return;

        // Cleared before the skill starts. EnableSkill3 only sets damage and does not turn this
        // back on.
        isStrikeHit = false;

        skill3Obj.gameObject.SetActive(true);

        // The effect is placed one unit behind the hero. For example, facing right (scale 1) at x
        // = 4, it sits at x = 3.
        skill3Obj.localPosition = new Vector3(trans.localPosition.x - trans.localScale.x * 1.0f, trans.localPosition.y, trans.localPosition.z);
        skill3Obj.localScale = trans.localScale;

        ResetAllAnimationTrigger();

        anim.SetTrigger(HashIDs.hashID.SKILL3);

        playerState = PlayerState.SKILL3;

        soundManager.MakePlayerSound(PlayerState.SKILL3);

        imageSkill3.raycastTarget = false;

        float coldDownTime = heroStaff.Skill3Delay;

        DOTween.To(() => 1f, x => skill3DelayCover.fillAmount = x, 0f, coldDownTime).OnComplete(FinishFillCover3);

        StartCoroutine(ShowSkillTextCooldown(3, coldDownTime));
    }

    void FillSkill3DelayCover(float value)
    {
        skill3DelayCover.fillAmount = value;
    }

    void FinishFillCover3()
    {
        imageSkill3.raycastTarget = true;
    }

    void EnableSkill3()
    {
        alternativeDamage = damage + heroStaff.Skill3Damage;
    }

    void DisableSkill3()
    {
        alternativeDamage = damage;
    }

    public void EventTriggerSkill4()
    {
        if (!(playerState == PlayerState.IDLE || playerState == PlayerState.MOVE))
            return;

        ResetAllAnimationTrigger();

        anim.SetTrigger(HashIDs.hashID.SKILL4);

        playerState = PlayerState.SKILL4;

        // The buff starts the moment the button is pressed, not from the animation.
        EnablePala();

        imageSkill4.raycastTarget = false;

        float coldDownTime = heroStaff.Skill4Delay;

        DOTween.To(() => 1f, x => skill4DelayCover.fillAmount = x, 0f, coldDownTime).OnComplete(FinishFillCover4);

        StartCoroutine(ShowSkillTextCooldown(4, coldDownTime));
    }

    void FillSkill4DelayCover(float value)
    {
        skill4DelayCover.fillAmount = value;
    }

    void FinishFillCover4()
    {
        imageSkill4.raycastTarget = true;
    }

    /// <summary>
    /// Grows the hero to 1.3 times its size while keeping the sign of its facing, then adds the
    /// fourth skill's damage, armor, speed and crit, all removed by DisablePala after 25 seconds.
    /// </summary>
    void EnablePala()
    {
        float scale = trans.localScale.x;

        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.3f * scale, "y", 1.3f, "time", 1.0f));

        damage += heroStaff.Skill4Damage;
        playerHealth.Armor += heroStaff.Skill4Armor;
        speedBonusByPala = heroStaff.Skill4Speed;
        // Speed is capped at 7. Example: moveSpeed 6 and Skill4Speed 2 would give 8, so only 1 is
        // added and stored in speedBonusByPala.
        if (moveSpeed + speedBonusByPala > 7f)
            {
            speedBonusByPala = 7f - moveSpeed;
            moveSpeed = 7f;
        }
        else
        {
            moveSpeed += speedBonusByPala;
        }

        critChance += heroStaff.Skill4Crit;

        // The method name is passed as a string, so renaming DisablePala stops the buff from ever
        // being removed.
        Invoke("DisablePala", 25f);
    }

    void DisablePala()
    {
        float scale = trans.localScale.x;

        // The scale returns to 1 with the sign of the current facing, so a hero that turned during
        // the buff keeps its new direction.
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scale > 0 ? 1.0f : -1.0f, "y", 1.0f, "time", 0.5f));

        damage -= heroStaff.Skill4Damage;
        playerHealth.Armor -= heroStaff.Skill4Armor;
        moveSpeed -= speedBonusByPala;

        critChance -= heroStaff.Skill4Crit;

        TransformToNormalSkin();
    }

    /// <summary>
    /// Switches to the "ulti" skin. TransformToNormalSkin restores the armor-set skin when the buff
    /// ends.
    /// </summary>
    void TransformToUltimateSkin()
    {
        SkeletonAnimator ani = GetComponent<SkeletonAnimator>();

        ani.initialSkinName = "ulti";

        ani.Reset();

        soundManager.MakeHeroTransformSound();
    }

    /// <summary>
    /// Uses the same level-to-skin mapping as SetArmorSuit but leaves the head image alone.
    /// </summary>
    void TransformToNormalSkin()
    {
        SkeletonAnimator ani = GetComponent<SkeletonAnimator>();

        switch (heroStaff.ArmorSetLevel)
        {
            case 0:
                ani.initialSkinName = "basic";
                break;

            case 1:
                ani.initialSkinName = "A1";
                break;

            case 2:
                ani.initialSkinName = "A2";
                break;

            case 3:
                ani.initialSkinName = "A3";
                break;

            case 4:
                ani.initialSkinName = "A4";
                break;

            case 5:
                ani.initialSkinName = "A5";
                break;

            default:
                break;
        }

        ani.Reset();
    }

    void CanAttackOnJump()
    {
        canAttackOnJump = true;
    }

    void CannotAttackOnJump()
    {
        canAttackOnJump = false;
    }

    #region Methods for animation events
    void MakeStepSound()
    {
        soundManager.MakePlayerSound(PlayerState.MOVE);
    }
    #endregion

    /// <summary>
    /// Counts down in whole seconds from the cooldown. For 3 the text shows 3, 2, 1; the 0 is
    /// replaced by an empty string in the same frame. skill is 1-based and indexes
    /// textSkillCooldown from 0.
    /// </summary>
    IEnumerator ShowSkillTextCooldown(int skill, float duration)
    {
        textSkillCooldown[skill - 1].text = duration.ToString();
        
        while (duration > 0.0f)
        {
            yield return new WaitForSeconds(1.0f);
            duration--;

           textSkillCooldown[skill - 1].text = duration.ToString();
        }

        textSkillCooldown[skill - 1].text = string.Empty;
    }

    /// <summary>
    /// Ends the knockoff slide by entering EMPTY, which stops the movement in Update.
    /// </summary>
    void StopMovingOnKnockOff()
    {
        playerState = PlayerState.EMPTY;
    }

    /// <summary>
    /// Turns the hero so that it faces against the sign of rotateX. Example: facing right with
    /// rotateX 1, it flips to face left, and the KNOCKOFF drift then carries it right.
    /// </summary>
    public void PushedOff(int rotateX)
    {
        ResetAllAnimationTrigger();

        if ((trans.localScale.x > 0 && rotateX > 0) || (trans.localScale.x < 0 && rotateX < 0))
        {
            trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, trans.localScale.z);
        }

        playerState = PlayerState.KNOCKOFF;
        anim.SetTrigger(HashIDs.hashID.KNOCKOFF);
    }

    /// <summary>
    /// Clears the static handle and the static bonus subscription so that neither keeps pointing at
    /// a destroyed hero.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        BonusSomething.bonus -= TriggerBonus;
    }

    #region Animation events
    void MakeAttack1Sound()
    {
        soundManager.MakePlayerSound(PlayerState.ATK1);
    }

    void MakeAttack2Sound()
    {
        soundManager.MakePlayerSound(PlayerState.ATK2);
    }

    void MakeAttack3Sound()
    {
        soundManager.MakePlayerSound(PlayerState.ATK3);
    }

    void MakeAttack4Sound()
    {
        soundManager.MakePlayerSound(PlayerState.ATK4);
    }
    #endregion

    /// <summary>
    /// false freezes the hero in EMPTY with the idle animation and locks the controls. true puts it
    /// back in IDLE and unlocks them.
    /// </summary>
    void BossAppear(bool startCombat)
    {
        if (!startCombat)
        {
            playerState = PlayerState.EMPTY;
            anim.SetTrigger(HashIDs.hashID.IDLE);
            blockControllerEvent.Invoke();
        }
        else
        {
            playerState = PlayerState.IDLE;
            unlockControllerEvent.Invoke();
        }
    }
}
