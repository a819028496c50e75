/*
 * Holds the hero's health, armor and regeneration. Damage and healing arrive through the static
 * ChangeHeroHealthEvent, which calls ChangingHealth. Negative values are damage, reduced by armor
 * to at least 1; positive values are heals, clamped to maxHealth. A coroutine adds healthRegen
 * every 5 seconds. Hit, die and recover event arrays let Inspector-wired listeners react.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour {

    [SerializeField]
    private HeroStaff heroStaff;
    [SerializeField]
    private HealthBarController healthBarController;
    [SerializeField]
    private TextMesh textRecoverHealth;
    public TextDamagedEffect[] listTextDamage;

    [SerializeField]
    private int maxHealth;      // based on Hero Health powerUp in the store
    [SerializeField]
    private int currentHealth;
    [SerializeField]
    private int armor;          // based on Hero Armor
    [SerializeField]
    private int healthRegen;        // based on Hero Health Regen powerUp in the store

    #region Data_Property
    public int Armor {
        get {
            return armor;
        }
        set {
            armor = value;
        }
    }

    public int CurrentHealth {
        get {
            return currentHealth;
        }

        // Writing the property updates the health bar; writing currentHealth directly does not.
        set {
            currentHealth = value;
            healthBarController.EditHealthBar(currentHealth);
        }
    }

    public int MaxHeath {
        get {
            return maxHealth;
        }
        // Setting the maximum also refills current health to that value.
        set {
            maxHealth = value;
            CurrentHealth = value;
        }
    }
    #endregion Data_Property

    [SerializeField]
    private UnityEngine.Events.UnityEvent[] hitEvents;

    [SerializeField]
    private UnityEngine.Events.UnityEvent[] dieEvents;

    [SerializeField]
    private UnityEngine.Events.UnityEvent[] recoverEvents;

    #region Unity_Functions
    void Start() {
        // Subscribed here and removed in OnDestroy.
        ChangeHeroHealthEvent.changeHeroHealth += ChangingHealth;
        StartCoroutine(RegenHealth());
    }

    public void GetHealthStaffs(bool boostHealth, int healthFactor, bool boostArmor, int armorFactor) {
        // Percent boosts are truncated. For example, armor 10 with a factor of 20 gives 10 + 2 =
        // 12.
        armor = heroStaff.Armor + (boostArmor ? (int)(armorFactor / 100f * heroStaff.Armor) : 0);
        maxHealth = heroStaff.MaxHealth + (boostHealth ? (int)(healthFactor / 100f * heroStaff.MaxHealth) : 0);
        currentHealth = maxHealth;
        healthRegen = heroStaff.HealthRegen;
        // Sets the fields directly, so the bar receives the new maximum through GetMaxHealthValue
        // rather than the CurrentHealth setter.
        healthBarController.GetMaxHealthValue(maxHealth);
    }

    public void ChangingHealth(int value) {
        if (value < 0) {
            // Armor reduces damage, but at least 1 is always dealt. For example, -15 with armor 5
            // becomes -10, while -3 with armor 5 would become +2 and is forced to -1.
            value += armor;
            if (value > -1) {
                value = -1;
            }
            CurrentHealth = currentHealth + value;
            StartCoroutine(ShowTextDamagedEffect(value));
            if (currentHealth <= 0) {
                PlayerDie();
            } else {
                PlayerBeingHit();
            }
            return;
        }

        // Heals are clamped to the missing health. At full health value becomes 0, the text is
        // cleared, and the recover events still fire.
        if (currentHealth + value > maxHealth) {
            value = maxHealth - currentHealth;
        }
        if (value > 0) {
            CurrentHealth = currentHealth + value;
            textRecoverHealth.text = "+" + value.ToString();
        } else {
            textRecoverHealth.text = string.Empty;
        }
        InvokeRecoverEvents();
    }


    #endregion Unity_Functions

    #region Functions

    void PlayerBeingHit() {
        InvokeHitEvents();
    }

    void PlayerDie() {
        InvokeDieEvents();
    }

    /// <summary>
    /// Shows the damage on the first inactive text effect, waiting one fixed update after each slot
    /// that is in use.
    /// </summary>
    IEnumerator ShowTextDamagedEffect(int value) {
        for (int i = 0; i < listTextDamage.Length; i++) {
            if (!listTextDamage[i].gameObject.activeSelf) {
                listTextDamage[i].ShowEffect(value);
                yield break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void InvokeHitEvents() {
        for (int i = 0; i < hitEvents.Length; i++) {
            hitEvents[i].Invoke();
        }
    }

    void InvokeDieEvents() {
        for (int i = 0; i < dieEvents.Length; i++) {
            dieEvents[i].Invoke();
        }
    }

    void InvokeRecoverEvents() {
        for (int i = 0; i < recoverEvents.Length; i++) {
            recoverEvents[i].Invoke();
        }
    }
    #endregion Functions

    IEnumerator RegenHealth() {
        while (true) {
            yield return new WaitForSeconds(5f);
            // Every 5 seconds adds healthRegen, clamps to maxHealth and goes through the setter so
            // the bar refreshes.
            currentHealth += healthRegen;
            if (currentHealth > maxHealth) {
                CurrentHealth = maxHealth;
            } else {
                CurrentHealth = currentHealth;
            }
        }
    }

    void OnDestroy() {
        ChangeHeroHealthEvent.changeHeroHealth -= ChangingHealth;
    }
}
