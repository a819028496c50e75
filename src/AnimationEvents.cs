/*
 * Holds Inspector-set UnityEvents that animation events can fire, either all in array order or one
 * by index.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEvents : MonoBehaviour
{
    public UnityEvent[] methods;

    void InVokeAllEvent()
    {
        for (int i = 0; i < methods.Length; i++)
        {
            methods[i].Invoke();

        }
    }

    void InvokeEvent(int index)
    {
        methods[index].Invoke();
    }
}
