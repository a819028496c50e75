using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// A state of the tutorial's player; PlayerTutorial hands each press, its Update and trigger
    /// contacts to the current one.
    /// </summary>
    public interface IPlayerState
    {
        void Update();
        void PointerDownLeft();
        void PointerDownRight();
        void PointerUpMove();
        void PointerJumpDownCallback();
        void PointerDownAttack();
        void Attack();
        void OnTriggerEnter2D(Collider2D col);
        void TriggerSkill(int skill);
    }
}
