/*
 * After CheckOnDie, waits 0.2 seconds and then calls ForceDie on the enemy, unless the enemy is
 * gone or currently in its knock-off state.
 */
using UnityEngine;

namespace Tutorial
{
    public class GuaranteeEnemyDie : MonoBehaviour
    {
        public EnemyController enemy;

        public void CheckOnDie()
        {
            Invoke("MakeSureEnemyDie", 0.2f);
        }

        private void MakeSureEnemyDie()
        {
            if (enemy && enemy.currentState != enemy.enemyKnockOffState)
            {
                enemy.ForceDie();
            }
        }
    }
}
