using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// A state of a training creep; EnemyController hands its Update and trigger contacts to the
    /// current one.
    /// </summary>
    public interface IEnemyState
    {
        void Update();
        void OnTriggerEnter2D(Collider2D col);
        void ToIdleState();
        void ToChaseState();
        void ToAttackState();
        void ToDieState();
        void ToHitState();
        void ToBackwardState();
        void ToAccostState();
        void ToBlockState();
        void ToKnockOffState();
        void ToBuffState();
        void ToEmptyState();
        float DistanceToTarget();
        bool TargetInAttackRange();
    }
}
