/*
 * Walks the hero right at moveSpeed until it passes positionToStart. It then fires beginBattle,
 * hides the lock overlays of skills the hero has levelled, and removes this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class HeroAppear : MonoBehaviour {

    public HeroStaff heroStaff;
    public float positionToStart;
    public float moveSpeed;
    private Transform trans;

    public GameObject lockSkill1;
    public GameObject lockSkill2;
    public GameObject lockSkill3;
    public GameObject lockSkill4;
    public UnityEvent beginBattle = new UnityEvent();

    #region Unity_Functions
    void Awake() {
        trans = GetComponent<Transform>();
    }

    void Update() {
        trans.Translate(moveSpeed * Time.deltaTime, 0, 0);
        if (trans.localPosition.x > positionToStart) {
            beginBattle.Invoke();
            UnlockAvailableSkills();
            // Destroy(this) removes only this component, not the hero object, so the entrance runs
            // once.
            Destroy(this); //Destroy this component to reduced update() function call
        }
    }
    #endregion Unity_Functions

    private void UnlockAvailableSkills() {
        // A skill's lock overlay is hidden only when that skill's level is above zero.
        if (heroStaff.LevelSkill1 > 0)
            lockSkill1.SetActive(false);
        if (heroStaff.LevelSkill2 > 0)
            lockSkill2.SetActive(false);
        if (heroStaff.LevelSkill3 > 0)
            lockSkill3.SetActive(false);
        if (heroStaff.LevelSkill4 > 0)
            lockSkill4.SetActive(false);
    }

}
