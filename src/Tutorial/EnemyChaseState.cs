/*
 * Drives an enemy toward its target each frame. Update first turns the enemy to face the target by
 * flipping its x scale, then moves it along its own x axis, using that sign as the direction. When
 * attacks are allowed and the target is in range, it switches to attack; during a cooldown it
 * instead stops in idle near the middle of the range. Every transition just sets a trigger and
 * reassigns the controller's currentState to one of its shared state objects.
 */
using UnityEngine;

namespace Tutorial
{
    public class EnemyChaseState : IEnemyState
    {
        private readonly EnemyController enemy;
        
        public EnemyChaseState(EnemyController enemyController)
        {
            enemy = enemyController;
        }

        public void Update()
        {
            // Facing is set before moving, because Chase uses the x scale sign as its direction.
            LookAtTarget();
            Chase();
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
           
        }

        public void ToIdleState()
        {
            enemy.anim.SetTrigger(HashIDs.hashID.IDLE);
            enemy.currentState = enemy.enemyIdleState;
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
            return enemy.trans.localPosition.x > enemy.target.localPosition.x ? enemy.trans.localPosition.x - enemy.target.localPosition.x : enemy.target.localPosition.x - enemy.trans.localPosition.x;
        }

        public bool TargetInAttackRange()
        {
            if (DistanceToTarget() >= enemy.attackRange.x && DistanceToTarget() <= enemy.attackRangeMax)
                return true;

            return false;
        }

        private void LookAtTarget()
        {
            // A target at exactly the same x makes the enemy face right. The scale is reset to a
            // full ±1, which also overwrites y and z.
            if (enemy.target.localPosition.x < enemy.trans.localPosition.x)
            {
                if (enemy.trans.localScale.x > 0)
                {
                    enemy.trans.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            {
                if (enemy.trans.localScale.x < 0)
                {
                    enemy.trans.localScale = new Vector3(1, 1, 1);
                }
            }

        }

        private void Chase()
        {
            // Speed 2, facing -1 and a 0.02 s frame move the enemy 0.04 units in the negative
            // direction of its own x axis.
            enemy.trans.Translate(enemy.enemySpeed.chase * enemy.trans.localScale.x * Time.deltaTime, 0, 0);

            if (enemy.attackAble)
            {
                if (TargetInAttackRange())
                    ToAttackState();
            }
            else
            {
                // attackAble is false during the cooldown from FinishAttack. The enemy then stops
                // at the middle of the range, for example (1 + 2.8) / 2 = 1.9.
                if (DistanceToTarget() < (enemy.attackRangeMax + enemy.attackRange.x)/2)
                {
                    ToIdleState();
                }
            }
        }
    }
}
