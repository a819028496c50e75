/*
 * Player state at rest, with no per-frame work. A direction press marks that direction as held,
 * turns the player and moves to the move state through PlayerTutorial's methods. An attack press
 * goes through player.ToAttackState. Attack starts the first combo hit, and TriggerSkill maps
 * skill numbers 1 to 4 onto the player's skill methods.
 */
namespace Tutorial
{
    public class PlayerIdleState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerIdleState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }

        public void Update()
        {
        }

        /// <summary>
        /// TurnLeftOrRight receives true for left here and false for right in PointerDownRight. The
        /// held flag is set before the state switch.
        /// </summary>
        public void PointerDownLeft()
        {
            player.leftDowned = true;
            player.TurnLeftOrRight(true);
            player.ToMoveState();
        }

        public void PointerDownRight()
        {
            player.rightDowned = true;
            player.TurnLeftOrRight(false);
            player.ToMoveState();
        }

        public void PointerUpMove()
        {
        }

        public void PointerJumpDownCallback()
        {
        }

        public void PointerDownAttack()
        {
            player.ToAttackState();
        }

        /// <summary>
        /// IDLE and MOVE are both reset before ATK1 so that a pending one cannot fire after the
        /// attack animation. cb1 marks the first combo step, which the attack state's Attack builds
        /// on.
        /// </summary>
        public void Attack()
        {
            player.currentState = player.playerAttackState;
            player.anim.ResetTrigger(HashIDs.hashID.IDLE);
            player.anim.ResetTrigger(HashIDs.hashID.MOVE);
            player.anim.SetTrigger(HashIDs.hashID.ATK1);
            player.cb1 = true;
        }

        public void OnTriggerEnter2D(UnityEngine.Collider2D col)
        {
            if (col.transform.position.x > player.trans.position.x)
            {
                player.hitFromBehind = player.trans.localScale.x < 0f ? true : false;
            }
            else
            {
                player.hitFromBehind = player.trans.localScale.x > 0f ? true : false;
            }
        }

        /// <summary>
        /// Numbers outside 1 to 4 match no case and do nothing.
        /// </summary>
        public void TriggerSkill(int skill)
        {
            switch (skill)
            {
                case 1:
                    player.UseSkill1();
                    break;
                case 2:
                    player.UseSkill2();
                    break;
                case 3:
                    player.UseSkill3();
                    break;
                case 4:
                    player.UseSkill4();
                    break;
            }
        }
    }
}
