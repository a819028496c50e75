/*
 * Player state during an attack. Each frame it drifts the player forward at the attack speed and
 * keeps x inside clampX. Direction presses only record which direction is held, and attack presses
 * queue the next combo step through the cb flags. Trigger contacts record whether the hit came
 * from behind, while jump and skills do nothing here.
 */
using UnityEngine;

namespace Tutorial
{
    public class PlayerAttackState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerAttackState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }

        public void Update()
        {
            MoveOnAttacking();
            ClampPosition();
        }

        public void PointerDownLeft()
        {
            player.leftDowned = true;
        }

        public void PointerDownRight()
        {
            player.rightDowned = true;
        }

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
        /// Checks cb1, then cb2, then cb3, and sets the flag after the first one found true. While
        /// cb1 stays set, further calls only set cb2 again. If none of the three is set, nothing is
        /// queued.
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

        /// <summary>
        /// A hit counts as from behind when the collider is on the side opposite the facing. A
        /// collider to the right counts when the player faces left (negative scale), and one at the
        /// same or a lower x counts when the player faces right.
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

        /// <summary>
        /// The step is attack * localScale.x * deltaTime along the player's x axis. An attack speed
        /// of 3 with a scale of -1 gives -3 per second.
        /// </summary>
        public void MoveOnAttacking()
        {
            player.trans.Translate(
                player.playerSpeed.attack*player.trans.localScale.x*Time.deltaTime,
                0f, 0f);
        }

        /// <summary>
        /// clampX holds the minimum in x and the maximum in y. A position outside that range snaps
        /// to the nearer bound, and y and z are kept.
        /// </summary>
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

        public void TriggerSkill(int skill)
        {
        }
    }
}
