/*
 * Player state for reeling from a hit. Each frame the player is pushed along x in a direction
 * chosen from the facing and hitFromBehind, and then clamped inside clampX. Direction presses are
 * recorded but cause no movement, while attack, jump and skills are ignored.
 */
using UnityEngine;

namespace Tutorial
{
    public class PlayerHitState : IPlayerState
    {
        private PlayerTutorial player;

        public PlayerHitState(PlayerTutorial playerTutorial)
        {
            player = playerTutorial;
        }

        public void Update()
        {
            MoveOnHit();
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

        /// <summary>
        /// A direction pressed during the hit stays held after it until it is released.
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
        /// hitFromBehind is recomputed on every contact, and MoveOnHit reads it each frame, so a
        /// second hit during this state can reverse the push.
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

        public void Attack()
        {
        }

        /// <summary>
        /// The push points away from the hit. When facing right, a hit from the front gives -1 and
        /// a hit from behind gives +1; facing left mirrors this. With a hit speed of 4, facing
        /// right and hit from the front, the step is -4 * deltaTime along the player's x axis.
        /// </summary>
        private void MoveOnHit()
        {
            player.trans.Translate(
                player.playerSpeed.hit*
                Time.deltaTime*
                (player.trans.localScale.x > 0f ? player.hitFromBehind ? +1 : -1 : player.hitFromBehind ? -1 : +1),
                0f, 0f);
        }

        /// <summary>
        /// Keeps the pushed player inside clampX by snapping x to the nearer bound, while y and z
        /// stay unchanged.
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
