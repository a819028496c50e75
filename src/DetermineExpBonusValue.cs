/*
 * Sets the bonus value on the sibling BonusSomething each time the object is enabled. Only EXP
 * bonuses get a level-scaled value; POWER_UP bonuses are left unchanged.
 */
using UnityEngine;

public class DetermineExpBonusValue : MonoBehaviour {

    private BonusSomething bonusSomething;

    [Header("Exp Value = baseValue + multiple * levelQuai")]
    public int baseValue;
    public int multiple;

    private void Awake() {
        bonusSomething = GetComponent<BonusSomething>();
    }

    private void OnEnable() {
        Bonus bonusWhat = bonusSomething.bonusWhat;
        switch (bonusWhat) {
            case Bonus.EXP:
                // For example, baseValue 10, multiple 5 and enemy level 2 give 10 + 5 × 3 = 25.
                bonusSomething.bonusValue = baseValue + multiple * (GameController.theNextEnemyLevel + 1);
                break;
            case Bonus.POWER_UP:
                break;
        }
    }
}
