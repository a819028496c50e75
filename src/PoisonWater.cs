/*
 * A poison puddle whose MakePoisonDamage coroutine switches its BoxCollider2D on for 0.5 s and off
 * for 0.5 s, timeOfMakingDamage times. It then plays DIE and deactivates a second later.
 */
using UnityEngine;
using System.Collections;

public class PoisonWater : MonoBehaviour
{
    BoxCollider2D box2D;
    Animator anim;
    public int timeOfMakingDamage;

	void Awake ()
    {
        box2D = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
    }
    IEnumerator MakePoisonDamage()
    {
        anim.SetTrigger(HashIDs.hashID.ATK1);
        // A count of 3 keeps the puddle alive for 4 s; 0 or less goes straight to DIE.
        for(int i = timeOfMakingDamage;i >0; --i)
        {
            box2D.enabled = true;
            yield return new WaitForSeconds(0.5f);
            box2D.enabled = false;
            yield return new WaitForSeconds(0.5f);
        }
        anim.SetTrigger(HashIDs.hashID.DIE);
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }
}
