/*
 * A pickup that broadcasts its bonus through the static bonus event. TriggerEvent scales and shows
 * a coin amount, raises the event and destroys the object. BonusOnDie only raises the event.
 */
using UnityEngine;

public class BonusSomething : MonoBehaviour {

    public delegate void BonusDelegate(Bonus obj, int bonusValue, int durationTime);
    public static event BonusDelegate bonus;

    public Bonus bonusWhat;
    public int bonusValue;
    public int time;

    public void TriggerEvent()
    {
        if(bonusWhat == Bonus.COIN)
        {
            // Coin value is 70 per six-level section plus 10 per level, varied by up to ±10%.
            // Level 7 gives (1+1)*70 + 70 = 210, which becomes 189 to 231.
            bonusValue = (GameController.instance.gameData.selectedLevel / 6 + 1);
            bonusValue *= 70;
            bonusValue += GameController.instance.gameData.selectedLevel * 10;
            bonusValue += (int)(bonusValue * Random.Range(-0.1f, 0.1f));

            GameController.instance.ShowTextGetCoinEffect(transform.position.x, transform.position.y + 2f, bonusValue);
        }
        // The event is raised without a null check, so a subscriber must exist before this runs.
        bonus(bonusWhat, bonusValue, time);
        Destroy(gameObject);
    }

    public void BonusOnDie()
    {
        bonus(bonusWhat, bonusValue, time);
    }

    void OnDestroy()
    {

    }
}

/// <summary>
/// What a pickup or a power-up gives.
/// </summary>
public enum Bonus
{
    COIN, EXP, HEALTH, DAMAGE, ARMOR, SPEED, CRIT, POWER_UP
}
