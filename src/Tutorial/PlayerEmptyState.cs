/*
 * Player state with no per-frame behaviour, so the player neither moves nor gets clamped while it
 * is current. It still records held directions, queues combo steps through the cb flags in the
 * same order as the attack state, and updates hitFromBehind on trigger contact. Jump, attack
 * presses and skills are ignored.
 */
using UnityEngine;

namespace Tutorial
{
    public class PlayerEmptyState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerEmptyState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }


        public void Update()
        {
        }

        public void PointerDownLeft()
        {
            player.leftDowned = true;
        }

        public void PointerDownRight()
        {
            player.rightDowned = true;
        }

        /// <summary>
        /// Releasing the direction clears both held flags, but unlike the move state it does not
        /// switch to idle.
        /// </summary>
        public void PointerUpMove()
        {
            player.leftDowned = false;
            player.rightDowned = false;
        }

        public void PointerJumpDownCallback()
        {
        }

        public void PointerDownAttack()
        {
        }

        /// <summary>
        /// Queues at most one step per call. It checks cb1 before cb2 and cb3, so while cb1 is set,
        /// only cb2 is set.
        /// </summary>
        public void Attack()
        {
            if (player.cb1)
            {
                player.cb2 = true;
            }
            else if (player.cb2)
            {
                player.cb3 = true;
            }
            else if (player.cb3)
            {
                player.cb4 = true;
            }
        }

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
        }
    }
}
