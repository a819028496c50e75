/*
 * Enemy state for being knocked away. Each frame it pushes the enemy backwards along x at the
 * knockOff speed. Once the enemy is more than 10 units from the target in x, it returns to the
 * idle state. Only the chase and attack transitions do anything here, and they work the same way
 * as in the other enemy states.
 */
using UnityEngine;

namespace Tutorial
{
    public class EnemyKnockOffState : IEnemyState
    {
        private readonly EnemyController enemy;

        public EnemyKnockOffState(EnemyController enemyController)
        {
            enemy = enemyController;
        }

        public void Update()
        {
            MoveOnKnockOff();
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
        /// Returns false, so nothing in this state treats the target as attackable.
        /// </summary>
        public bool TargetInAttackRange()
        {
            return false;
        }

        private void LookAtTarget()
        {
        }

        /// <summary>
        /// Steps knockOff * -localScale.x * deltaTime along the enemy's x axis. With a knockOff of
        /// 8 and a scale of 1, that is -8 per second.
        /// </summary>
        private void MoveOnKnockOff()
        {
            enemy.trans.Translate(
                enemy.enemySpeed.knockOff*-enemy.trans.localScale.x*Time.deltaTime,
                0f, 0f);

            // The exit compares the absolute x gap, not the distance travelled. It sets
            // currentState directly, so none of the animator triggers that the To methods set are
            // fired here.
            if (DistanceToTarget() > 10f)
            {
                enemy.currentState = enemy.enemyIdleState;
            }
        }
    }
}
