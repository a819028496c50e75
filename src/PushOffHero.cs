/*
 * On any trigger entry, pushes the hero using this object's or its parent's x scale, truncated to
 * int.
 */
using UnityEngine;

public class PushOffHero : MonoBehaviour
{
    public bool thisRoot;
    void OnTriggerEnter2D()
    {
        if (thisRoot)
            HeroController.instance.PushedOff((int)transform.localScale.x);
        else
            HeroController.instance.PushedOff((int)transform.parent.localScale.x);
    }
}
