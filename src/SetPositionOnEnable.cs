/*
 * Each time the object is enabled, moves it to target's position plus offset, in local or world
 * space per localPosition.
 */
using UnityEngine;

public class SetPositionOnEnable : MonoBehaviour {

    public bool localPosition;
    public Transform target;
    public Vector3 offset;
    void OnEnable () {
        if (localPosition)
        {
            gameObject.transform.localPosition = target.localPosition + offset;
        }
        else {
            gameObject.transform.position = target.position + offset;
        }
    }
}
