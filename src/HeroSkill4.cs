/*
 * Keeps two hand Animators in step by setting the same trigger on both. Each public method sends
 * one HashIDs trigger hash to both the front and the back animator, so the hands enter matching
 * states. ResetAttack clears some pending attack triggers so they don't fire later.
 */
using UnityEngine;

public class HeroSkill4 : MonoBehaviour {

    /// <summary>
    /// Both animators must be assigned, because every method calls both of them.
    /// </summary>
    public Animator handFront;
    public Animator handBehind;

    public void Attack1()
    {
        handFront.SetTrigger(HashIDs.hashID.ATK1);
        handBehind.SetTrigger(HashIDs.hashID.ATK1);
    }

    public void Attack2()
    {
        handFront.SetTrigger(HashIDs.hashID.ATK2);
        handBehind.SetTrigger(HashIDs.hashID.ATK2);
    }

    public void Attack3()
    {
        handFront.SetTrigger(HashIDs.hashID.ATK3);
        handBehind.SetTrigger(HashIDs.hashID.ATK3);
    }

    public void Attack4()
    {
        handFront.SetTrigger(HashIDs.hashID.ATK4);
        handBehind.SetTrigger(HashIDs.hashID.ATK4);
    }

    public void Jump()
    {
        handFront.SetTrigger(HashIDs.hashID.JUMP);
        handBehind.SetTrigger(HashIDs.hashID.JUMP);
    }

    public void JumpAtk()
    {
        handFront.SetTrigger(HashIDs.hashID.JUMPATK);
        handBehind.SetTrigger(HashIDs.hashID.JUMPATK);
    }

    public void Skill1()
    {
        handFront.SetTrigger(HashIDs.hashID.SKILL1);
        handBehind.SetTrigger(HashIDs.hashID.SKILL1);
    }

    public void Skill2()
    {
        handFront.SetTrigger(HashIDs.hashID.SKILL2);
        handBehind.SetTrigger(HashIDs.hashID.SKILL2);
    }

    public void Skill3()
    {
        handFront.SetTrigger(HashIDs.hashID.SKILL3);
        handBehind.SetTrigger(HashIDs.hashID.SKILL3);
    }

    public void Die()
    {
        handFront.SetTrigger(HashIDs.hashID.DIE);
        handBehind.SetTrigger(HashIDs.hashID.DIE);
    }

    public void Idle()
    {
        handFront.SetTrigger(HashIDs.hashID.IDLE);
        handBehind.SetTrigger(HashIDs.hashID.IDLE);
    }

    /// <summary>
    /// Animator triggers stay set until a transition consumes them. This clears ATK2 to ATK4 on
    /// both animators so a trigger set earlier is not acted on later. ATK1 is not reset here.
    /// </summary>
    public void ResetAttack()
    {
        handFront.ResetTrigger(HashIDs.hashID.ATK2);
        handFront.ResetTrigger(HashIDs.hashID.ATK3);
        handFront.ResetTrigger(HashIDs.hashID.ATK4);

        handBehind.ResetTrigger(HashIDs.hashID.ATK2);
        handBehind.ResetTrigger(HashIDs.hashID.ATK3);
        handBehind.ResetTrigger(HashIDs.hashID.ATK4);
    }
}
