/*
 * Holds an enemy's hit points. Each trigger entry is one hit from the hero, which may be blocked,
 * may crit, and shows damage text and a pooled hit effect. At zero or below it fires dieEvent and
 * the static creepDie event with the enemy's x position and drop rate. Non-boss enemies subscribe
 * to AICreep3.buffHealth to heal 20 percent; bosses drive the GameController boss health bar
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyHealth : MonoBehaviour {

    [Header("Chi so Mau toi da co ban")]
    public int baseMaxHealth;
    public int heSoMau;

    [Header("Chi so mau toi da sau khi duoc tinh toan")]
    public int maxHealth;
    public bool canBlockDamage;
    public int blockChance;
    public int currentHealth;

    public bool isBoss;
    public TextMesh textHealRecovered;
    public int dropRate;
    public float yPosEffect = 3f; //Vi tri hien thi hieu ung

    public delegate void CreepDie(float localPositionX, int dropRate);
    public static event CreepDie creepDie;

    [SerializeField]
    private UnityEngine.Events.UnityEvent dieEvent = new UnityEngine.Events.UnityEvent();

    public List<GameObject> fxNormalHit = new List<GameObject>();

    [SerializeField]
    private UnityEngine.Events.UnityEvent hitEvent = new UnityEngine.Events.UnityEvent();

    [SerializeField]
    private UnityEngine.Events.UnityEvent blockEvent = new UnityEngine.Events.UnityEvent();

    [SerializeField]
    private UnityEngine.Events.UnityEvent recoverEvent = new UnityEngine.Events.UnityEvent();

    private void OnEnable() {
        if (isBoss) {
            // For a boss, currentHealth starts from baseMaxHealth while the bar's maximum comes
            // from maxHealth, which is not recomputed on this path.
            currentHealth = baseMaxHealth;
            GameController.instance.bossHealthFrame.SetActive(true);
            GameController.instance.bossMaxHealth = maxHealth;
            GameController.instance.bossHealthBar.fillAmount = 1;
        } else {
            // For example, baseMaxHealth 100, selectedLevel 2, heSoMau 5 and enemy level 1 give
            // 100 + 2 × 5 × 2 = 120.
            maxHealth = baseMaxHealth + GameController.instance.gameData.selectedLevel * heSoMau * (GameController.theNextEnemyLevel + 1);
            currentHealth = maxHealth;
            // Subscribed on each enable; removed on death or OnDestroy.
            AICreep3.buffHealth += RegenHealthOnBuff;
        }
    }

    private void OnTriggerEnter2D() {
        // Only non-strike hits can be blocked. The roll is 1 to 100, so blockChance works as a
        // percentage: 0 never blocks and 100 always does.
        if (!HeroController.instance.StrikeHit && canBlockDamage) {     //enemy can block hero attacks
            int chanceBlocked = Random.Range(1, 101);
            if (chanceBlocked <= blockChance) {
                blockEvent.Invoke();
                GetFxHitEffect();
                return;
            }
        }

        GotHit();
    }

    private void GotHit() {
        // A roll at or below CritChance doubles AlternativeDamage for both the health loss and the
        // shown number.
        int isCrit = Random.Range(1, 101);
        if (isCrit <= HeroController.instance.CritChance) {
            currentHealth -= HeroController.instance.AlternativeDamage * 2;
            StartCoroutine(GameController.instance.ShowTextDamagedEffect(transform.localPosition.x, yPosEffect, true,
                                                                         HeroController.instance.AlternativeDamage * 2));
            GetFxHitEffect();
        } else {
            currentHealth -= HeroController.instance.AlternativeDamage;
            StartCoroutine(GameController.instance.ShowTextDamagedEffect(transform.localPosition.x, yPosEffect, false,
                                                                         HeroController.instance.AlternativeDamage));
            GetFxHitEffect();
        }

        if (currentHealth <= 0) {
            // Unsubscribes from the heal buff before firing the death events, so a dead enemy is
            // not healed.
            AICreep3.buffHealth -= RegenHealthOnBuff;
            dieEvent.Invoke();

            //call creepDie event 
            creepDie?.Invoke(transform.localPosition.x, dropRate);
        } else {
            hitEvent.Invoke();
        }

        if (isBoss) {
            GameController.instance.UpdateBossHealthBar(currentHealth);
        }
    }

    private void RegenHealthOnBuff() {
        // Heals 20 percent of maxHealth, truncated and clamped to the missing amount. With max 120
        // and current 110, 24 is reduced to 10. At full health it heals 0 and clears the text.
        int increaseAmount = (int)(maxHealth * 0.2f);
        if (increaseAmount + currentHealth > maxHealth) {
            increaseAmount = maxHealth - currentHealth;
        }

        if (increaseAmount != 0) {
            currentHealth += increaseAmount;
            textHealRecovered.text = increaseAmount.ToString();
        } else {
            textHealRecovered.text = string.Empty;
        }
        recoverEvent.Invoke();
    }

    public void Boss1BuffHealth() {
        // Heals a tenth of maxHealth for the boss, then pushes the new value to the boss health
        // bar.
        int increaseAmount = (int)(maxHealth * 0.1f);
        if (increaseAmount + currentHealth > maxHealth) {
            increaseAmount = baseMaxHealth - currentHealth;
        }

        if (increaseAmount != 0) {
            currentHealth += increaseAmount;
            textHealRecovered.text = increaseAmount.ToString();
        } else {
            textHealRecovered.text = string.Empty;
        }
        recoverEvent.Invoke();

        GameController.instance.UpdateBossHealthBar(currentHealth);
    }

    private void OnDestroy() {
        AICreep3.buffHealth -= RegenHealthOnBuff;
    }

    /// <summary>
    /// Turns on the first inactive effect in the pool; if every effect is active, none is shown.
    /// </summary>
    private void GetFxHitEffect() {
        int count = fxNormalHit.Count;
        for (int i = 0; i < count; i++) {
            if (!fxNormalHit[i].activeSelf) {
                fxNormalHit[i].SetActive(true);
                break;
            }
        }
    }
}
