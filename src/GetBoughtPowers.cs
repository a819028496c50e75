/*
 * Applies the start-of-battle boosters the player bought. Damage and speed bonuses are percentages
 * of the hero's base stats added to its current values. Health and armor boosts are passed to
 * PlayerHealth.GetHealthStaffs.
 */
using UnityEngine;

public class GetBoughtPowers : MonoBehaviour
{

    [Header("Power Ups Factor (percent)")]
    public int healthFactor;
    public int armorFactor;
    public int damageFactor;
    public int speedFactor;



    #region Functions

    public void GetPowerUpOnStart() {
        if (GameController.instance.gameData.damageBoosterOnStart.InUse) {
            // The bonus is based on heroStaff's base Damage, not on the current Damage, so it does
            // not compound with earlier changes.
            HeroController.instance.Damage += HeroController.instance.heroStaff.Damage * damageFactor / 100;
        }

        if (GameController.instance.gameData.speedBoosterOnStart.InUse) {
            HeroController.instance.MoveSpeed += HeroController.instance.heroStaff.MoveSpeed * speedFactor / 100f;
        }

        // Needs a PlayerHealth component on this same object.
        GetComponent<PlayerHealth>().GetHealthStaffs(GameController.instance.gameData.healthBoosterOnStart.InUse, healthFactor,
                                                     GameController.instance.gameData.armorBoosterOnStart.InUse, armorFactor);
    }
    #endregion Functions
}
