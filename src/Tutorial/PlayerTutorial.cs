/*
 * Drives the tutorial hero through a small state machine. Button callbacks and trigger contacts go
 * to whichever IPlayerState is current, and the state objects call back into the turn, move,
 * attack, jump and skill methods here. Animator triggers start each action, and animation events
 * then call the private methods below to move on, so an action ends only when its clip fires its
 * event. Combo and held-direction flags are read here when an attack ends, and the static damage
 * values are rewritten for each hit for other scripts to read.
 */
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// The tutorial's player. Each button press goes to the current Player*State, which moves the
    /// player and changes state; the animator's triggers (through HashIDs) and its animation events
    /// carry the combo, the jump and the skills, as HeroController does in the main game.
    /// </summary>
    public class PlayerTutorial : MonoBehaviour
    {
        // Read by EnemyTutorialHealth for the damage of each hit; HeroSkill raises isStrikeHit.
        public static bool isStrikeHit;
        /// <summary>
        /// Static copies of crit and damage, set in Awake; being static they are shared by every
        /// instance and hold the values of the last player to wake.
        /// </summary>
        public static float critChance;
        public static int alternativeDamage;

        public MovementSpeed playerSpeed;
        public Vector2 clampX;
        [SerializeField] private int damage;
        [SerializeField] private float crit;
        /// <summary>
        /// Switched on by the EnableHit animation event; nothing in this class switches it off.
        /// </summary>
        public GameObject playerHit;

        [HideInInspector] public Transform trans;
        [HideInInspector] public Animator anim;
        /// <summary>
        /// True while a direction button is held; EndAction and FinishAttack then walk off that way
        /// instead of idling or chaining.
        /// </summary>
        [HideInInspector] public bool leftDowned, rightDowned;
        /// <summary>
        /// Combo flags: cb(N+1) armed means hit N+1 follows when hit N ends; FinishAttack clears
        /// them step by step, and Hit clears all four.
        /// </summary>
        [HideInInspector] public bool cb1, cb2, cb3, cb4;
        /// <summary>
        /// Chooses between the HITBEHIND and HITFRONT triggers in Hit.
        /// </summary>
        [HideInInspector] public bool hitFromBehind;

        public IPlayerState currentState;
        [HideInInspector] public PlayerIdleState playerIdleState;
        [HideInInspector] public PlayerMoveState playerMoveState;
        [HideInInspector] public PlayerAttackState playerAttackState;
        [HideInInspector] public PlayerJumpState playerJumpState;
        [HideInInspector] public PlayerHitState playerHitState;
        [HideInInspector] public PlayerDieState playerDieState;
        [HideInInspector] public PlayerEmptyState playerEmptyState;

        /// <summary>
        /// Each state is built once with this player and reused; play begins in the idle state, and
        /// the statics are reset so values from an earlier player do not carry over.
        /// </summary>
        private void Awake()
        {
            trans = transform;
            anim = GetComponent<Animator>();
            playerIdleState = new PlayerIdleState(this);
            playerMoveState = new PlayerMoveState(this);
            playerAttackState = new PlayerAttackState(this);
            playerJumpState = new PlayerJumpState(this);
            playerHitState = new PlayerHitState(this);
            playerDieState = new PlayerDieState(this);
            playerEmptyState = new PlayerEmptyState(this);
            currentState = playerIdleState;
            critChance = crit;
            alternativeDamage = damage;
            isStrikeHit = false;
        }

        private void Start()
        {
            // Matches the animator to the idle state chosen in Awake.
            anim.SetTrigger(HashIDs.hashID.IDLE);
        }

        private void Update()
        {
            currentState.Update();
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            currentState.OnTriggerEnter2D(col);
        }

        // Buttons
        public void PointerDownLeft()
        {
            currentState.PointerDownLeft();
        }

        public void PointerDownRight()
        {
            currentState.PointerDownRight();
        }

        public void PointerUp()
        {
            currentState.PointerUpMove();
        }

        public void EventTriggerJump()
        {
            currentState.PointerJumpDownCallback();
        }

        public void PointerDownAttack()
        {
            currentState.PointerDownAttack();
        }

        public void Attack()
        {
            currentState.Attack();
        }

        public void EventTriggerSkill(int skill)
        {
            currentState.TriggerSkill(skill);
        }

        // Hit and death, from the player's health events
        public void Hit()
        {
            // Clearing the flags stops an interrupted combo from resuming after the hit.
            cb1 = cb2 = cb3 = cb4 = false;
            anim.SetTrigger(hitFromBehind ? HashIDs.hashID.HITBEHIND : HashIDs.hashID.HITFRONT);
            // Set whatever the current state is, so a hit also ends a jump or skill in progress.
            currentState = playerHitState;
        }

        public void Die()
        {
            anim.SetTrigger(HashIDs.hashID.DIE);
            currentState = playerDieState;
        }

        // State changes
        public void TurnLeftOrRight(bool left)
        {
            // Facing is the sign of scale.x: positive faces right. Example: scale (2, 2, 1) turned
            // left becomes (-2, 2, 1); a second left turn changes nothing. The z scale is always
            // written as 1.
            if (left ? trans.localScale.x > 0 : trans.localScale.x < 0)
            {
                trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, 1);
            }
        }

        public void ToMoveState()
        {
            currentState = playerMoveState;
            // Unity triggers stay set until consumed, so a pending IDLE would otherwise pull the
            // animator straight back out of the move.
            anim.ResetTrigger(HashIDs.hashID.IDLE);
            anim.SetTrigger(HashIDs.hashID.MOVE);
        }

        public void ToAttackState()
        {
            currentState = playerAttackState;
            anim.ResetTrigger(HashIDs.hashID.IDLE);
            anim.SetTrigger(HashIDs.hashID.ATK1);
        }

        public void ToIdleState()
        {
            currentState = playerIdleState;
            anim.SetTrigger(HashIDs.hashID.IDLE);
        }

        /// <summary>
        /// The player takes no input until the jump animation calls ToJumpState.
        /// </summary>
        public void Jump()
        {
            anim.SetTrigger(HashIDs.hashID.JUMP);
            currentState = playerEmptyState;
        }

        public void UseSkill1()
        {
            UseSkill(HashIDs.hashID.SKILL1);
        }

        public void UseSkill2()
        {
            UseSkill(HashIDs.hashID.SKILL2);
        }

        public void UseSkill3()
        {
            UseSkill(HashIDs.hashID.SKILL3);
        }

        public void UseSkill4()
        {
            UseSkill(HashIDs.hashID.SKILL4);
        }

        /// <summary>
        /// Pending IDLE, MOVE and ATK1 triggers are cleared so none cuts the skill animation short;
        /// the empty state then ignores input until Hit, Die or an animation event sets a new
        /// state.
        /// </summary>
        private void UseSkill(int trigger)
        {
            anim.ResetTrigger(HashIDs.hashID.IDLE);
            anim.ResetTrigger(HashIDs.hashID.MOVE);
            anim.ResetTrigger(HashIDs.hashID.ATK1);
            anim.SetTrigger(trigger);
            currentState = playerEmptyState;
        }

        // Animation events
        private void ToJumpState()
        {
            // Called partway through the jump clip; until then the player stays in the empty state
            // set by Jump.
            currentState = playerJumpState;
        }

        private void JumpToIdleState()
        {
            EndAction();
        }

        /// <summary>
        /// The end of attack atk (1 to 4): a held direction walks away, an armed next flag plays the
        /// next hit, else the player goes back to idle. The finished step's flag is cleared.
        /// </summary>
        private void FinishAttack(int atk)
        {
            // Picks the flag for the following hit: atk 2 reads cb3, while atk 4 always gives
            // false, so the fourth hit always ends the combo.
            bool next = atk == 1 ? cb2 : atk == 2 ? cb3 : atk == 3 && cb4;
            if (rightDowned || leftDowned || !next)
            {
                EndAction();
                // Disarms the next hit when the chain stops here, so an early press does not carry
                // into a later combo.
                if (atk == 1) cb2 = false;
                else if (atk == 2) cb3 = false;
                else if (atk == 3) cb4 = false;
            }
            else
            {
                // Example: atk 1 with cb2 armed and no direction held sets ATK2; cb1 is cleared
                // below and cb2 stays armed until hit 2 ends.
                anim.SetTrigger(atk == 1 ? HashIDs.hashID.ATK2 : atk == 2 ? HashIDs.hashID.ATK3 : HashIDs.hashID.ATK4);
            }
            if (atk == 1) cb1 = false;
            else if (atk == 2) cb2 = false;
            else if (atk == 3) cb3 = false;
            else cb4 = false;
        }

        private void EndAction()
        {
            // Right is checked first, so with both buttons held the player turns and walks right.
            if (rightDowned)
            {
                TurnLeftOrRight(false);
                ToMoveState();
            }
            else if (leftDowned)
            {
                TurnLeftOrRight(true);
                ToMoveState();
            }
            else
            {
                ToIdleState();
            }
        }

        private void EnableHit()
        {
            playerHit.SetActive(true);
        }

        private void GetDamageHit1()
        {
            // Damage scales with the combo step, using integer division: damage 10 gives 5, 7, 10
            // and 15 for hits 1 to 4; damage 5 gives 2, 3, 5 and 7.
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
    }
}
