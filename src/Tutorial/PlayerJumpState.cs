/*
 * Player state during a jump. Each frame it moves the player forward along x at the jump speed and
 * keeps it inside clampX; only horizontal motion is driven here. Direction presses are only
 * recorded, and attacks and skills are ignored. A trigger contact re-applies the clamp instead of
 * recording the hit direction.
 */
using UnityEngine;

namespace Tutorial
{
    public class PlayerJumpState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerJumpState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }

        public void Update()
        {
            Jump();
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

        /// <summary>
        /// The step is jump * localScale.x * deltaTime along the player's x axis, so the jump
        /// carries on in the direction faced. A jump speed of 5 facing left gives -5 per second.
        /// </summary>
        private void Jump()
        {
            player.trans.Translate(
                player.playerSpeed.jump*player.trans.localScale.x*Time.deltaTime,
                0f, 0f);
        }

        public void PointerDownAttack()
        {
        }

        /// <summary>
        /// Snaps x back to the nearer bound of clampX when outside it, keeping y and z.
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

        /// <summary>
        /// Unlike the other player states, this leaves hitFromBehind unchanged, so a contact during
        /// a jump keeps the last recorded value.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D col)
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

        public void Attack()
        {
        }
    }
}
