/*
 * Player state for walking. Each frame it moves the player in the facing direction at the move
 * speed and clamps x inside clampX. Releasing the direction clears both held flags and returns to
 * idle. A jump is forwarded only while a direction is held, and attack and skill presses start an
 * attack or a skill as they do from idle. Direction presses do nothing here, so the facing set on
 * entry holds until release.
 */
using UnityEngine;

namespace Tutorial
{
    public class PlayerMoveState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerMoveState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }

        public void Update()
        {
            Walk();
            ClampPosition();
        }

        public void PointerDownLeft()
        {
        }

        public void PointerDownRight()
        {
        }

        /// <summary>
        /// The flags are cleared before ToIdleState so that the idle state starts with no direction
        /// held.
        /// </summary>
        public void PointerUpMove()
        {
            player.leftDowned = false;
            player.rightDowned = false;

            player.ToIdleState();
        }

        /// <summary>
        /// Forwards the jump only while leftDowned or rightDowned is set. After PointerUpMove
        /// clears both flags, a jump press does nothing.
        /// </summary>
        public void PointerJumpDownCallback()
        {
            if (player.rightDowned || player.leftDowned)
            {
                player.Jump();
            }
        }

        /// <summary>
        /// Uses only the sign of localScale.x, so the walking speed does not depend on the scale's
        /// size, unlike the attack and jump states, which multiply by the scale. A move speed of 4
        /// facing left steps -4 * deltaTime.
        /// </summary>
        private void Walk()
        {
            if (player.trans.localScale.x < 0f)
            {
                player.trans.Translate(-player.playerSpeed.move*Time.deltaTime, 0f, 0f);
            }
            else
            {
                player.trans.Translate(player.playerSpeed.move*Time.deltaTime, 0f, 0f);
            }
        }

        public void PointerDownAttack()
        {
            player.ToAttackState();
        }

        private void ClampPosition()
        {
            if (player.trans.localPosition.x < player.clampX.x)
            {
                player.trans.localPosition = new Vector3(player.clampX.x, player.trans.localPosition.y,
                    player.trans.localPosition.z);
            }
            else if (player.trans.localPosition.x > player.clampX.y)
            {
                player.trans.localPosition = new Vector3(player.clampX.y, player.trans.localPosition.y,
                    player.trans.localPosition.z);
            }
        }

        /// <summary>
        /// Same side test as the other player states: a collider on the side opposite the facing
        /// sets hitFromBehind.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D col)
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

        /// <summary>
        /// Unlike the idle state, this sets ATK1 without first resetting the IDLE or MOVE triggers.
        /// It then marks cb1 as the first combo step.
        /// </summary>
        public void Attack()
        {
            player.currentState = player.playerAttackState;
            player.anim.SetTrigger(HashIDs.hashID.ATK1);
            player.cb1 = true;
        }
    }
}
