/*
 * Enemy state for standing still. Each frame it uses the x distance to the target to decide
 * whether to attack, chase or back off, and then turns the enemy to face the target. The near
 * limit is attackRange.x, the far limit is attackRangeMax, and the controller's attackAble flag
 * changes how eager it is to chase. Transitions replace the controller's currentState and set
 * animator triggers.
 */
using UnityEngine;

namespace Tutorial
{
    public class EnemyIdleState : IEnemyState
    {
        private readonly EnemyController enemy;

        public EnemyIdleState(EnemyController enemyController)
        {
            enemy = enemyController;
        }

        /// <summary>
        /// Stand runs first and may switch currentState, but LookAtTarget still runs in the same
        /// frame, so the facing is corrected before the next state takes over.
        /// </summary>
        public void Update()
        {
            Stand();
            LookAtTarget();
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
        }

        public void ToIdleState()
        {
        }

        public void ToChaseState()
        {
            enemy.currentState = enemy.enemyChaseState;
            enemy.anim.ResetTrigger(HashIDs.hashID.IDLE);
            enemy.anim.SetTrigger(HashIDs.hashID.MOVE);
        }

        public void ToAttackState()
        {
            enemy.anim.SetTrigger(HashIDs.hashID.ATK1);
            enemy.currentState = enemy.enemyEmptyState;
        }

        public void ToDieState()
        {
        }

        public void ToHitState()
        {
        }

        public void ToBackwardState()
        {
        }

        public void ToAccostState()
        {
        }

        public void ToBlockState()
        {
        }

        public void ToKnockOffState()
        {
        }

        public void ToBuffState()
        {
        }

        public void ToEmptyState()
        {
        }

        public float DistanceToTarget()
        {
            // van dich xa nhau !!!
            return enemy.trans.localPosition.x > enemy.target.localPosition.x
                ? enemy.trans.localPosition.x - enemy.target.localPosition.x
                : enemy.target.localPosition.x - enemy.trans.localPosition.x;
        }

        /// <summary>
        /// True when the distance lies in the closed range from attackRange.x to attackRangeMax.
        /// With limits of 1 and 2, distances of 1, 1.5 and 2 all count.
        /// </summary>
        public bool TargetInAttackRange()
        {
            if (DistanceToTarget() >= enemy.attackRange.x && DistanceToTarget() <= enemy.attackRangeMax)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A target to the left gives an x scale of -1. A target at the same x or to the right
        /// gives 1. Flipping replaces the whole scale with ±1, and the sign checks skip the
        /// assignment when the enemy already faces the right way.
        /// </summary>
        private void LookAtTarget()
        {
            if (enemy.target.localPosition.x < enemy.trans.localPosition.x)
            {
                if (enemy.trans.localScale.x > 0f)
                {
                    enemy.trans.localScale = new Vector3(-1f, 1f, 1f);
                }
            }
            else
            {
                if (enemy.trans.localScale.x < 0f)
                {
                    enemy.trans.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// With attackAble set, take attackRange.x = 1 and attackRangeMax = 2. A distance of 1.5
        /// attacks, 2.3 chases through the near-band branch, 5 chases through the final branch, and
        /// 0.5 calls ToBackwardState, which has an empty body in this class.
        /// </summary>
        private void Stand()
        {
            if (enemy.attackAble)
            {
                if (TargetInAttackRange())
                {
                    ToAttackState();
                }
                else if ((DistanceToTarget() > enemy.attackRangeMax) &&
                         (DistanceToTarget() < enemy.attackRangeMax + 0.5f))
                {
                    ToChaseState();
                }
                else if (DistanceToTarget() < enemy.attackRange.x)
                {
                    ToBackwardState();
                }
                else
                {
                    ToChaseState();
                }
            }
            else
            {
                // Without attackAble, the enemy only chases once it is more than one unit past
                // attackRangeMax. With attackRangeMax = 2, a distance of 2.8 keeps it standing and
                // 3.2 chases.
                if (DistanceToTarget() > enemy.attackRangeMax + 1f)
                {
                    ToChaseState();
                }
                else if (DistanceToTarget() < enemy.attackRange.x)
                {
                    ToBackwardState();
                }
            }
        }
    }
}
