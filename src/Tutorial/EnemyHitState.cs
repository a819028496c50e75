/*
 * Enemy state for reacting to a hit. Each frame it slides the enemy backwards along x. It can hand
 * control to the chase state or the attack state by replacing the controller's currentState. The
 * other transitions and the trigger handler have empty bodies, and TargetInAttackRange returns
 * false.
 */
using UnityEngine;

namespace Tutorial
{
    public class EnemyHitState : IEnemyState
    {
        private readonly EnemyController enemy;

        public EnemyHitState(EnemyController enemyController)
        {
            enemy = enemyController;
        }

        public void Update()
        {
            MoveOnHit();
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
        }

        public void ToIdleState()
        {
        }

        /// <summary>
        /// IDLE is reset before MOVE is set so that a pending idle trigger cannot fire after the
        /// chase animation has started.
        /// </summary>
        public void ToChaseState()
        {
            enemy.currentState = enemy.enemyChaseState;
            enemy.anim.ResetTrigger(HashIDs.hashID.IDLE);
            enemy.anim.SetTrigger(HashIDs.hashID.MOVE);
        }

        /// <summary>
        /// Sets the ATK1 trigger and parks the enemy in the empty state, so this state's Update
        /// stops moving the enemy while the attack plays.
        /// </summary>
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

        /// <summary>
        /// Returns the absolute gap in local x between the enemy and its target, ignoring y. For
        /// example, an enemy at 3 and a target at -1 give 4.
        /// </summary>
        public float DistanceToTarget()
        {
            // van dich xa nhau !!!
            return enemy.trans.localPosition.x > enemy.target.localPosition.x
                ? enemy.trans.localPosition.x - enemy.target.localPosition.x
                : enemy.target.localPosition.x - enemy.trans.localPosition.x;
        }

        public bool TargetInAttackRange()
        {
            return false;
        }

        private void LookAtTarget()
        {
        }

        /// <summary>
        /// Moves against the facing sign in localScale.x. With a hit speed of 2 and a scale of 1,
        /// each frame steps -2 * deltaTime along the enemy's x axis.
        /// </summary>
        private void MoveOnHit()
        {
            enemy.trans.Translate(
                enemy.enemySpeed.hit*-enemy.trans.localScale.x*Time.deltaTime,
                0f, 0f);
        }
    }
}
