/*
 * Player state after death. Each frame the body slides backwards at the die speed and stays inside
 * clampX. Movement input, attacks, jumps and skills are ignored, but trigger contacts still update
 * hitFromBehind with the same side test as the other player states.
 */
using UnityEngine;

namespace Tutorial
{
    public class PlayerDieState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerDieState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }

        public void Update()
        {
            MoveOnDie();
            ClampPosition();
        }

        public void PointerDownLeft()
        {
        }

        public void PointerDownRight()
        {
        }

        public void PointerUpMove()
        {
        }

        public void PointerJumpDownCallback()
        {
        }

        public void PointerDownAttack()
        {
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

        public void Attack()
        {
        }

        /// <summary>
        /// Uses only the sign of the scale. Facing right (positive x scale) gives -1 and facing
        /// left gives +1, so a die speed of 2 steps 2 units per second against the facing along the
        /// player's x axis.
        /// </summary>
        private void MoveOnDie()
        {
            player.trans.Translate(
                player.playerSpeed.die*
                Time.deltaTime*
                (player.trans.localScale.x > 0f ? -1 : 1),
                0f, 0f);
        }

        /// <summary>
        /// Snaps x to the nearer bound of clampX when outside it, so the sliding body cannot leave
        /// the visible range.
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
