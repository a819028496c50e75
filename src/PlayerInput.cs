/*
 * Caches this object's Animator on Awake; its Start and Update run no code.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {
    private Animator anim;

    #region Unity_Calledbacks
    void Awake() {
        anim = GetComponent<Animator>();
    }

    void Start() {

    }

    void Update() {
    }
    #endregion Unity_Calledbacks

}
