/*
 * Slows time to 0.3 for maxDurationEffect seconds of scaled time, then restores normal speed,
 * re-enables the player's collider if the hero is alive, and fires doneSlowMotionEvent 3 seconds
 * later.
 */
using UnityEngine;
using UnityEngine.Events;

public class SlowMotionEffect : MonoBehaviour
{
    [Range(0f, 3f)]
    public float maxDurationEffect;
    public float currentTime;

    public BoxCollider2D playerBox2D;

    [SerializeField]
    private UnityEvent doneSlowMotionEvent = new UnityEvent();

    public void TriggerSlowMotionEffect()
    {
        currentTime = maxDurationEffect;
        Time.timeScale = 0.3f;
        enabled = true;
    }

    void Update()
    {
        // deltaTime is scaled, so 1 s of effect lasts about 3.3 real seconds.
        currentTime -= Time.deltaTime;
        if (currentTime <= 0)
        {
            Time.timeScale = 1;
            enabled = false;
            Invoke("InvokeDoneSlowMotionEvent", 3f);
            if (HeroController.instance.playerHealth.CurrentHealth > 0)
            {
                playerBox2D.enabled = true;
            }
        }
    }

    void InvokeDoneSlowMotionEvent()
    {
        doneSlowMotionEvent.Invoke();
    }
}
