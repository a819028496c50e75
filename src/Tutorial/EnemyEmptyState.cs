/*
 * A do-nothing state that holds an enemy still. Update, trigger handling and every transition
 * except ToAttackState are empty, so the enemy stays here until the controller assigns another
 * state. The controller moves here right after firing ATK1, and from StopMovingOnKnockOff.
 * ToAttackState fires ATK1 again and stays in this same state.
 */
using UnityEngine;

namespace Tutorial
{
    public class EnemyEmptyState : IEnemyState
    {
        private readonly EnemyController enemy;

        public EnemyEmptyState(EnemyController enemyController)
        {
            enemy = enemyController;
        }
        public void Update()
        {
            
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            
        }

        public void ToIdleState()
        {
           
        }

        public void ToChaseState()
        {
            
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
            // This is the same absolute x gap as in the other states. The enemy does not move in
            // this state, so only the target's motion changes the result.
            return enemy.trans.localPosition.x > enemy.target.localPosition.x ? enemy.trans.localPosition.x - enemy.target.localPosition.x : enemy.target.localPosition.x - enemy.trans.localPosition.x;
        }

        public bool TargetInAttackRange()
        {
            if (DistanceToTarget() >= enemy.attackRange.x && DistanceToTarget() <= enemy.attackRangeMax)
                return true;

            return false;
        }

    }
}
