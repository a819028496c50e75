/*
 * On each enable, starts an endless linear iTween ping-pong along y.
 */
using UnityEngine;

public class StableMovement : MonoBehaviour {
    public float length;

    void OnEnable()
    { 
        iTween.MoveBy(gameObject, iTween.Hash("y", length, "easeType", iTween.EaseType.linear, "loopType", "pingPong"));
    }
}
