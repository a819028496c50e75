/*
 * Invokes every configured UnityEvent, in order, whenever any 2D collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterEvents : MonoBehaviour {

    public UnityEvent[] onTriggerEnterEvens;

    void OnTriggerEnter2D()
    {
        for(int i = 0; i < onTriggerEnterEvens.Length;i++)
        {
            onTriggerEnterEvens[i].Invoke();
        }
    }
}
