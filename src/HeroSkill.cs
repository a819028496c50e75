/*
 * Drives a skill hitbox from coroutines. Each one pulses the BoxCollider2D on briefly and flags a
 * strike hit. LietDia and DisableObj also deactivate the object.
 */
using UnityEngine;
using System.Collections;

public class HeroSkill : MonoBehaviour {

    BoxCollider2D box2D;

    void Awake()
    {
        box2D = GetComponent<BoxCollider2D>();
    }

    IEnumerator DisableObj()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

    IEnumerator LietDia()
    {
        // If accessing HeroController throws, the strike flag is set on Tutorial.PlayerTutorial
        // instead.
        try
        {
            HeroController.instance.StrikeHit = true;
        }
        catch
        {
            Tutorial.PlayerTutorial.isStrikeHit = true;
        }

        box2D.enabled = true;
        yield return new WaitForSeconds(0.1f);

        box2D.enabled = false;
        gameObject.SetActive(false);
    }

    IEnumerator MuaKiem()
    {
        // Runs five pulses of 0.06 s each, then a sixth pulse between two strike flags, about 0.36
        // s in all. This coroutine leaves the object active.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.03f);
            box2D.enabled = true;

            yield return new WaitForSeconds(0.03f);
            box2D.enabled = false;
        }

        try
        {
            HeroController.instance.StrikeHit = true;
        }
        catch
        {
            Tutorial.PlayerTutorial.isStrikeHit = true;
        }

        yield return new WaitForSeconds(0.03f);
        box2D.enabled = true;

        yield return new WaitForSeconds(0.03f);
        box2D.enabled = false;

        try
        {
            HeroController.instance.StrikeHit = true;
        }
        catch
        {
            Tutorial.PlayerTutorial.isStrikeHit = true;
        }
    }
}
