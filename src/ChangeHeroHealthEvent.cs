/*
 * Sends value to every subscriber of a static event; GetDamageValueOnEnable sets value to negative
 * damage scaled by level.
 */
using UnityEngine;

public class ChangeHeroHealthEvent : MonoBehaviour
{

    public static event ChangeHeroHealth changeHeroHealth;
    public delegate void ChangeHeroHealth(int value);
    public int value;
    [Header("Chi so sat thuong co ban")]
    public int baseDamage;
    public int multiple;

    public void TriggerEvent()
    {
        try
        {
            changeHeroHealth(value);
        }
        catch (System.Exception)
        {

            throw;
        }
    }

    void OnDestroy()
    {
        if (GameController.instance != null)
        {
            if (GameController.instance.GameOver)
            {
                // Subscribers are cleared only once the game is over, since the event is static
                // and outlives this object.
                changeHeroHealth = null;
            }
        }
    }

    public void GetDamageValueOnEnable() {
        // Example: baseDamage 10, selectedLevel 2, theNextEnemyLevel 1 and multiple 5 give -(10 +
        // 4 * 5) = -30.
        value = -(baseDamage + (GameController.instance.gameData.selectedLevel + GameController.theNextEnemyLevel + 1) * multiple);
    }
}
