/*
 * Fires an Inspector-set UnityEvent whenever any 2D collider enters this object's trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractiveEventTrigger : MonoBehaviour {

    [SerializeField]
    UnityEvent interactiveEvent = new UnityEvent();

    void OnTriggerEnter2D(Collider2D col) {
        interactiveEvent.Invoke();
    }
}
