/*
 * A state object for one enemy that does nothing per frame and ignores triggers and most
 * transitions. Its only action is ToAttackState, which fires the ATK1 animation trigger and parks
 * the enemy in the shared empty state. It reads and writes the EnemyController passed to its
 * constructor.
 */
using UnityEngine;

namespace Tutorial
{
    public class EnemyAttackState : IEnemyState
    {
        private readonly EnemyController enemy;

        public EnemyAttackState(EnemyController enemyController)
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
            // Absolute gap on the local x axis only. An enemy at 3 and a target at -2 give 5, and
            // target must be assigned.
            return enemy.trans.localPosition.x > enemy.target.localPosition.x ? enemy.trans.localPosition.x - enemy.target.localPosition.x : enemy.target.localPosition.x - enemy.trans.localPosition.x;
        }

        public bool TargetInAttackRange()
        {
            // Inclusive range from attackRange.x to attackRangeMax. With 1 and 2.8, a gap of 2 is
            // in range and a gap of 2.9 is not.
            if (DistanceToTarget() >= enemy.attackRange.x && DistanceToTarget() <= enemy.attackRangeMax)
                return true;

            return false;
        }
        
    }
}
