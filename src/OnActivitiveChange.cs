/*
 * Raises inspector-wired UnityEvents when the object is enabled or disabled. A third list runs
 * after a delay requested through InvokeDelayEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnActivitiveChange : MonoBehaviour {

    public UnityEvent[] onEnableEvent;
    public UnityEvent[] onDisableEvent;
    public UnityEvent[] delayEvents;

    void OnEnable()
    {
        if (onEnableEvent.Length == 0) return;
        for(int i = 0; i < onEnableEvent.Length; i++)
        {
            onEnableEvent[i].Invoke();
        }
    }

    void OnDisable()
    {
        if (onDisableEvent.Length == 0) return;
        for (int i = 0; i < onDisableEvent.Length; i++)
        {
            onDisableEvent[i].Invoke();
        }
    }

    public void InvokeDelayEvent(float timeDelay)
    {
        // Invoke looks the method up by name, so this string must match TriggerDelayeEvents
        // exactly.
        Invoke("TriggerDelayeEvents", timeDelay);
    }

    void TriggerDelayeEvents()
    {
        for(int i = 0; i < delayEvents.Length; i++)
        {
            delayEvents[i].Invoke();
        }
    }
}
