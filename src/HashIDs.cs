/*
 * Computes the Animator hashes of attack, hit, movement, skill and pop-up names once, when the
 * component is created, and hands them out through read-only properties on a static instance.
 * Callers pass these ints to Animator methods instead of hashing strings on each call.
 */
using UnityEngine;

public class HashIDs : MonoBehaviour
{
    /// <summary>
    /// Null before Awake and after OnDestroy, so callers must not use it outside that window.
    /// </summary>
    public static HashIDs hashID;

    /// <summary>
    /// Each name must match the Animator's name exactly, spaces included, as in "Hit Front"; a
    /// mismatched name yields a hash that matches no state or parameter.
    /// </summary>
    int atk1 = Animator.StringToHash("Atk1");
    int atk2 = Animator.StringToHash("Atk2");
    int atk3 = Animator.StringToHash("Atk3");
    int atk4 = Animator.StringToHash("Atk4");
    int atk5 = Animator.StringToHash("Atk5");
    int hitFront = Animator.StringToHash("Hit Front");
    int hitBehind = Animator.StringToHash("Hit Behind");
    int idle = Animator.StringToHash("Idle");
    int move = Animator.StringToHash("Move");
    int die = Animator.StringToHash("Die");
    int jump = Animator.StringToHash("Jump");
    int jumpAtk = Animator.StringToHash("Jump Atk");
    int knockOff = Animator.StringToHash("Knock Off");
    int blockDamage = Animator.StringToHash("Block Damage");
    int buffHealth = Animator.StringToHash("Buff Health");
    int openPopUp = Animator.StringToHash("Open Pop Up");
    int closePopUp = Animator.StringToHash("Close Pop Up");
    int appear = Animator.StringToHash("Appear");
    int skill1 = Animator.StringToHash("Skill1");
    int skill2 = Animator.StringToHash("Skill2");
    int skill3 = Animator.StringToHash("Skill3");
    int skill4 = Animator.StringToHash("Skill4");

    /// <summary>
    /// If more than one instance exists, the last one to run Awake wins.
    /// </summary>
    void Awake()
    {
        hashID = this;
    }

    public int ATK1
    {
        get { return atk1; }
    }

    public int ATK2
    {
        get { return atk2; }
    }

    public int ATK3
    {
        get { return atk3; }
    }

    public int ATK4
    {
        get { return atk4; }
    }

	public int ATK5
	{
		get{ return atk5; }
	}

	public int HITFRONT
	{
		get{ return hitFront; }
	}

	public int HITBEHIND
	{
		get{ return hitBehind;}
	}

	public int IDLE
	{
		get{ return idle; }
	}

	public int MOVE
	{
		get{ return move; }
	}

	public int DIE
	{
		get{ return die; }
	}

	public int JUMP
	{
		get{ return jump; }
	}

	public int KNOCKOFF
	{
		get{ return knockOff; }
	}

	public int BLOCKDAMAGE
	{
		get{ return blockDamage; }
	}

	public int BUFFHEALTH
	{
		get{ return buffHealth; }
	}

	public int JUMPATK
	{
		get{ return jumpAtk; }
	}

    public int SKILL1
    {
        get { return skill1; }
    }

    public int SKILL2
    {
        get { return skill2; }
    }

    public int SKILL3
    {
        get { return skill3; }
    }

    public int SKILL4
    {
        get { return skill4; }
    }

    public int OPENPOPUP
    {
        get { return openPopUp; }
    }

    public int CLOSEPOPUP
    {
        get { return closePopUp; }
    }

    public int APPEAR
    {
        get { return appear; }
    }

    void OnDestroy()
    {
        hashID = null;
    }
}
