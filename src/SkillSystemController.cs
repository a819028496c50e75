/*
 * Drives a skill-upgrade screen. It shows coins, gems and swords from gameData, a level badge and
 * lock covers for each skill, and the name, next bonus, price and unlock condition of the skill
 * picked with SelectSkillButton. Skill ids 0–5 are the passives Attack, Armour, Health, Speed,
 * Critical and Toughness, and ids 6–9 are Earthquake, Blade Fury, Blade Dance and God's Strength;
 * selectedSkill holds the current id and every switch keys off it. UpgradeSkill spends coins from
 * gameData, raises the level stored on heroStaff and counts first-time learns in questData, then
 * calls ShowInfo, ShowUpgradeInfo and ShowSkillLevel to redraw. The remaining methods load other
 * scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SkillSystemController : MonoBehaviour
{
    /// <summary>
    /// Holds every skill level, per-level bonus, price array and the hero level that the display
    /// and unlock checks read; UpgradeSkill writes the skill levels here.
    /// </summary>
    public HeroStaff heroStaff;
    public GameData gameData;
    public QuestData questData;
    public SkillInfo skillInfo;
    /// <summary>
    /// Id of the skill shown in the detail panel; -1 means none is picked, and ShowUpgradeInfo and
    /// UpgradeSkill both fall through to their default case for it.
    /// </summary>
    public int selectedSkill = -1;
    public SoundManager soundManager;

    [Header ("Text Skill Info")]
    public Text textSkillName;
    public Text textSkillInfo;
    /// <summary>
    /// Shows the bonus the next level would give, or the current total once the skill is at level
    /// 5.
    /// </summary>
    public Text textSkillStaff;
    public Text textUpgradePrice;
    /// <summary>
    /// Hidden when the selected skill is maxed, and shown again for any other selection by the last
    /// line of ShowUpgradeInfo.
    /// </summary>
    public GameObject btnUpgrade;
    public Text textCondition;
    /// <summary>
    /// Switched on when the selected skill's prerequisite skill or hero level is not met, and off
    /// when both are met.
    /// </summary>
    public GameObject upgradeCover;

    [Header ("UI Total Coin")]
    public Text textTotalCoin;
    [Header ("UI Total Gem")]
    public Text textTotalGem;
    [Header ("UI Sword")]
    public Text textSword;
    [Header ("UI Notification")]
    public GameObject canvasNotification;
    /// <summary>
    /// One level badge per skill id; ShowSkillLevel writes the level there, or "+" while the skill
    /// is unlearned, and Start walks its Count.
    /// </summary>
    public List <Text> listTextLevelSkill = new List<Text> ();
    /// <summary>
    /// Lock covers whose indices do not follow skill ids: ShowSkillLevel lifts each one when a
    /// particular skill's condition is met, for example index 0 when Attack is learned and the hero
    /// is level 3, the same rule ShowUpgradeInfo states for Health.
    /// </summary>
    public GameObject[] coverSkill;
    /// <summary>
    /// Highlight per skill id; SelectSkillButton keeps only the selected one active.
    /// </summary>
    public GameObject[] imageFocus;

    /// <summary>
    /// Runs as a coroutine: money and swords are drawn at once, then one skill badge is refreshed
    /// per fixed-update step, so all badges are current only after Count steps.
    /// </summary>
    IEnumerator Start ()
    {
        ShowInfo ();
        for (int i = 0; i < listTextLevelSkill.Count; ++i) {
            ShowSkillLevel (i);
            yield return new WaitForFixedUpdate ();
        }
    }

    /// <summary>
    /// Writes the totals as plain numbers and swords as current over max, so 3 of 5 shows as "3/5";
    /// called on start and after every upgrade attempt.
    /// </summary>
    public void ShowInfo ()
    {
        textTotalCoin.text = gameData.TotalCoin.ToString ();
        textTotalGem.text = gameData.TotalGem.ToString ();
        textSword.text = gameData.CurrentSword.ToString () + "/" + gameData.MaxSword.ToString ();
    }

    /// <summary>
    /// Fills the detail panel for selectedSkill. Each case has two branches: at level 5 it shows
    /// the current total bonus, hides btnUpgrade and returns before the final SetActive(true);
    /// below 5 it previews the bonus at level + 1, reads the price at index level from the matching
    /// price array, so each array needs at least five entries, and sets the condition text and
    /// cover from that skill's prerequisite.
    /// </summary>
    public void ShowUpgradeInfo ()
    {
        // Clears name, info, bonus, price and condition first, so a maxed skill leaves them blank.
        EmptyTextInfo ();
        switch (selectedSkill) {
        case 0:
            {
                textSkillName.text = "Attack";
                // Maxed: the bonus shown is the full total, PassiveDamagePerLevel times 5, so 5
                // per level gives "Damage +25".
                if (heroStaff.LevelPassiveDamage == 5) {
                    textSkillInfo.text = skillInfo.passiveDamage;
                    textSkillStaff.text = "Damage +" + heroStaff.PassiveDamagePerLevel * (heroStaff.LevelPassiveDamage);
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.passiveDamage;
                    // Preview of the next level: with 5 per level and level 2, this shows "Damage
                    // +15".
                    textSkillStaff.text = "Damage +" + heroStaff.PassiveDamagePerLevel * (heroStaff.LevelPassiveDamage + 1);
                    textUpgradePrice.text = heroStaff.priceToUpgradePassiveDamage [heroStaff.LevelPassiveDamage].ToString ();
                    // Attack has no prerequisite, so below the cap its condition is empty and its
                    // cover is lifted.
                    textCondition.text = string.Empty;
                    upgradeCover.SetActive (false);
                }
            }
            break;

        case 1:
            {
                textSkillName.text = "Armour";
                if (heroStaff.LevelPassiveArmor == 5) {
                    textSkillInfo.text = skillInfo.passiveArmor;
                    textSkillStaff.text = "Armor +" + heroStaff.PassiveArmorPerLevel * (heroStaff.LevelPassiveArmor);
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.passiveArmor;
                    textSkillStaff.text = "Armor +" + heroStaff.PassiveArmorPerLevel * (heroStaff.LevelPassiveArmor + 1);
                    textUpgradePrice.text = heroStaff.priceToUpgradePassiveArmor [heroStaff.LevelPassiveArmor].ToString ();
                    // Armour needs at least one level in Toughness (id 5) and hero level 10;
                    // failing either keeps the cover on.
                    if (heroStaff.LevelPassiveHealthRegen == 0 || heroStaff.Level < 10) {
                        textCondition.text = "Upgrade Toughness and up to level 10";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;

        case 2:
            {
                textSkillName.text = "Health";
                if (heroStaff.LevelPassiveMaxHealth == 5) {
                    textSkillInfo.text = skillInfo.passiveMaxHealth;
                    textSkillStaff.text = "Max Health +" + heroStaff.PassiveMaxHealthPerLevel * (heroStaff.LevelPassiveMaxHealth);
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.passiveMaxHealth;
                    textSkillStaff.text = "Max Health +" + heroStaff.PassiveMaxHealthPerLevel * (heroStaff.LevelPassiveMaxHealth + 1);
                    textUpgradePrice.text = heroStaff.priceToUpgradePassiveMaxHealth [heroStaff.LevelPassiveMaxHealth].ToString ();
                    // Health unlocks after Attack is learned and the hero reaches level 3.
                    if (heroStaff.LevelPassiveDamage == 0 || heroStaff.Level < 3) {
                        textCondition.text = "Upgrade Attack and up to level 3";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        case 3:
            {
                textSkillName.text = "Speed";
                if (heroStaff.LevelPassiveMoveSpeed == 5) {
                    textSkillInfo.text = skillInfo.passiveSpeed;
                    textSkillStaff.text = "Movement speed +" + heroStaff.PassiveMoveSpeedPerLevel * (heroStaff.LevelPassiveMoveSpeed);
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.passiveSpeed;
                    textSkillStaff.text = "Movement speed +" + heroStaff.PassiveMoveSpeedPerLevel * (heroStaff.LevelPassiveMoveSpeed + 1);
                    textUpgradePrice.text = heroStaff.priceToUpgradePassiveSpeed [heroStaff.LevelPassiveMoveSpeed].ToString ();
                    // Speed needs Health learned and hero level 7.
                    if (heroStaff.LevelPassiveMaxHealth == 0 || heroStaff.Level < 7) {
                        textCondition.text = "Upgrade Health and up to level 7";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        // Level 10: Max 5
        case 4:
            {
                textSkillName.text = "Critical";
                if (heroStaff.LevelPassiveCritChance == 5) {
                    textSkillInfo.text = skillInfo.passiveCrit;
                    textSkillStaff.text = "Crit chance +" + heroStaff.PassiveCritChancePerLevel * (heroStaff.LevelPassiveCritChance) + "%";
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.passiveCrit;
                    textSkillStaff.text = "Crit chance +" + heroStaff.PassiveCritChancePerLevel * (heroStaff.LevelPassiveCritChance + 1) + "%";
                    textUpgradePrice.text = heroStaff.priceToUpgradePassiveCrit [heroStaff.LevelPassiveCritChance].ToString ();
                    // Critical needs Speed learned and hero level 10.
                    if (heroStaff.LevelPassiveMoveSpeed == 0 || heroStaff.Level < 10) {
                        textCondition.text = "Upgrade speed and up to level 10";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        case 5:
            {
                textSkillName.text = "Toughness";
                if (heroStaff.LevelPassiveHealthRegen == 5) {
                    textSkillInfo.text = skillInfo.passiveRegen;
                    textSkillStaff.text = "Regen " + heroStaff.PassiveHealthRegenPerLevel * (heroStaff.LevelPassiveHealthRegen) + " each 5s";
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.passiveRegen;
                    textSkillStaff.text = "Regen " + heroStaff.PassiveHealthRegenPerLevel * (heroStaff.LevelPassiveHealthRegen + 1) + " each 5s";
                    textUpgradePrice.text = heroStaff.priceToUpgradePassiveRegen [heroStaff.LevelPassiveHealthRegen].ToString ();
                    // Toughness needs Health learned and hero level 5.
                    if (heroStaff.LevelPassiveMaxHealth == 0 || heroStaff.Level < 5) {
                        textCondition.text = "Upgrade Health and up to level 5";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        case 6:
            {
                textSkillName.text = "Earthquake";
                if (heroStaff.LevelSkill1 == 5) {
                    textSkillInfo.text = skillInfo.skill1;
                    // At the cap this reads the hero's stored Skill1Damage instead of the formula
                    // used below the cap.
                    textSkillStaff.text = "Damage +" + heroStaff.Skill1Damage;
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.skill1;
                    // Formula 30 × (level + 1) + 120: from level 0 it shows 150, and from level 4
                    // it shows 270.
                    textSkillStaff.text = "Damage +" + (30 * (heroStaff.LevelSkill1 + 1) + 120);
                    textUpgradePrice.text = heroStaff.priceToUpgradeSkill1 [heroStaff.LevelSkill1].ToString ();
                    // Earthquake needs only Attack learned, with no hero-level check.
                    if (heroStaff.LevelPassiveDamage == 0) {
                        textCondition.text = "Upgrade Attack";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        // Level 8 : Max 5
        case 7:
            {
                textSkillName.text = "Blade Fury";
                if (heroStaff.LevelSkill2 == 5) {
                    textSkillInfo.text = skillInfo.skill2;
                    textSkillStaff.text = "Damage +" + heroStaff.Skill2Damage;
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.skill2;
                    // Formula 50 × (level + 1) + 100: 150 at level 0, 350 at level 4.
                    textSkillStaff.text = "Damage +" + (50 * (heroStaff.LevelSkill2 + 1) + 100);
                    textUpgradePrice.text = heroStaff.priceToUpgradeSkill2 [heroStaff.LevelSkill2].ToString ();
                    // Blade Fury needs Earthquake learned and hero level 8.
                    if (heroStaff.LevelSkill1 == 0 || heroStaff.Level < 8) {
                        textCondition.text = "Upgrade Earthquake and up to level 8";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        // Level 12 Max 5
        case 8:
            {
                textSkillName.text = "Blade Dance";
                if (heroStaff.LevelSkill3 == 5) {
                    textSkillInfo.text = skillInfo.skill3;
                    textSkillStaff.text = "Damage +" + heroStaff.Skill3Damage;
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.skill3;
                    // Formula 10 × (level + 1) + 20: 30 at level 0, 70 at level 4.
                    textSkillStaff.text = "Damage +" + (10 * (heroStaff.LevelSkill3 + 1) + 20);
                    textUpgradePrice.text = heroStaff.priceToUpgradeSkill3 [heroStaff.LevelSkill3].ToString ();
                    // Blade Dance needs Blade Fury learned and hero level 12.
                    if (heroStaff.LevelSkill2 == 0 || heroStaff.Level < 12) {
                        textCondition.text = "Upgrade Blade Fury and up to level 12";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        // Level 15: Max 5
        case 9:
            {
                textSkillName.text = "God's Strength";
                if (heroStaff.LevelSkill4 == 5) {
                    textSkillInfo.text = skillInfo.skill4;
                    // At the cap the four values come straight from heroStaff's Skill4 fields.
                    textSkillStaff.text = "Base Damage " + heroStaff.Skill4Damage + ", armor +" + heroStaff.Skill4Armor 
                        + ", move speed +" + heroStaff.Skill4Speed + ", crit +" + heroStaff.Skill4Crit + "% in 25s";
                    btnUpgrade.SetActive (false);
                    return;
                } else {
                    textSkillInfo.text = skillInfo.skill4;
                    // Each bonus scales the hero's current stat by a step per level, rounded to
                    // one decimal: damage by 0.1 per level and the other three by 0.2. With Damage
                    // 50 at level 1, 0.1 × 2 × 50 gives "+10".
                    textSkillStaff.text = "Base Damage +" + System.Math.Round(0.1 *(heroStaff.LevelSkill4 + 1) * heroStaff.Damage, 1)+ ", armor +" +
                      System.Math.Round(0.2 *(heroStaff.LevelSkill4 + 1) * heroStaff.Armor, 1) + ", move speed +" +
                        System.Math.Round(0.2 *(heroStaff.LevelSkill4 + 1) * heroStaff.MoveSpeed, 1) + ", crit +" +
                          System.Math.Round(0.2 *(heroStaff.LevelSkill4 + 1) * heroStaff.CritChance, 1)+ "% in 25s";
                    textUpgradePrice.text = heroStaff.priceToUpgradeSkill4 [heroStaff.LevelSkill4].ToString ();
                    // God's Strength needs Blade Dance, Armour and Critical all learned and hero
                    // level 15; any one missing keeps the cover on.
                    if (heroStaff.LevelSkill3 == 0 || heroStaff.LevelPassiveArmor == 0 || heroStaff.LevelPassiveCritChance == 0
                        || heroStaff.Level < 15) {
                        textCondition.text = "Upgrade Blade Dance, Armor and Critical and up to level 15";
                        upgradeCover.SetActive (true);
                    } else {
                        textCondition.text = string.Empty;
                        upgradeCover.SetActive (false);
                    }
                }
            }
            break;
        // Any other id, including -1, leaves the panel blank but still shows btnUpgrade below.
        default:
            break;
        }
        // Reached only when the selected skill is below level 5 or the id is unknown, because the
        // maxed branches return first.
        btnUpgrade.SetActive (true);
    }

    /// <summary>
    /// Blanks the five text fields that the switch may fill; btnUpgrade and upgradeCover are left
    /// alone.
    /// </summary>
    private void EmptyTextInfo ()
    {
        textSkillInfo.text = string.Empty;
        textSkillStaff.text = string.Empty;
        textSkillName.text = string.Empty;
        textUpgradePrice.text = string.Empty;      
        textCondition.text = string.Empty;
    }

    /// <summary>
    /// Called with a skill id when a skill icon is picked. Picking the current skill again does
    /// nothing; otherwise it moves the highlight and redraws the detail panel.
    /// </summary>
    public void SelectSkillButton (int id)
    {
        if (id == selectedSkill) {
            return;
        }

        // On the first pick selectedSkill is -1, so indexing imageFocus throws; the empty catch
        // ignores it and the new highlight is still set.
        try {
            imageFocus [selectedSkill].SetActive (false);
        } catch {
        }
        selectedSkill = id;
        // No range check here: id must be a valid index into imageFocus.
        imageFocus [id].SetActive (true);

        ShowUpgradeInfo ();
    }

    #region UPGRADE SKILL
    /// <summary>
    /// Spends coins to raise the selected skill by one level. Each case repeats the same steps:
    /// return early at level 5, compare coins with the price at the current level, count the skill
    /// in questData when its level leaves 0, subtract the price, raise the level and send an
    /// analytics event. When coins fall short it opens the notification instead. Only the cap and
    /// the coins are checked here, not the prerequisites shown in textCondition.
    /// </summary>
    public void UpgradeSkill ()
    {
        switch (selectedSkill) {
        case 0:
            // The early return at the cap also skips the redraw and the sound at the end.
            if (heroStaff.LevelPassiveDamage == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradePassiveDamage [heroStaff.LevelPassiveDamage]) {
                // Checked before the increment, so the quest counter rises once per skill, on its
                // first level only.
                if (heroStaff.LevelPassiveDamage == 0) {
                    ++questData.SkillLearnedNumber;
                }
                // The price is read at the old level before the increment: at level 2 the third
                // array entry is charged and the level becomes 3.
                gameData.TotalCoin -= heroStaff.priceToUpgradePassiveDamage [heroStaff.LevelPassiveDamage];
                ++heroStaff.LevelPassiveDamage;
                // The event label carries the level just reached.
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Passive Damage " + heroStaff.LevelPassiveDamage.ToString());
            } else {
                // Nothing is charged or raised when coins fall short.
                canvasNotification.SetActive(true);
            }
            break;
        case 1:
            if (heroStaff.LevelPassiveArmor == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradePassiveArmor [heroStaff.LevelPassiveArmor]) {
                if (heroStaff.LevelPassiveArmor == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradePassiveArmor [heroStaff.LevelPassiveArmor];
                ++heroStaff.LevelPassiveArmor;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Passive Armor " + heroStaff.LevelPassiveArmor.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 2:
            if (heroStaff.LevelPassiveMaxHealth == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradePassiveMaxHealth [heroStaff.LevelPassiveMaxHealth]) {
                if (heroStaff.LevelPassiveMaxHealth == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradePassiveMaxHealth [heroStaff.LevelPassiveMaxHealth];
                ++heroStaff.LevelPassiveMaxHealth;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Passive Max Health "
                             + heroStaff.LevelPassiveMaxHealth.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 3:
            if (heroStaff.LevelPassiveMoveSpeed == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradePassiveSpeed [heroStaff.LevelPassiveMoveSpeed]) {
                if (heroStaff.LevelPassiveMoveSpeed == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradePassiveSpeed [heroStaff.LevelPassiveMoveSpeed];
                ++heroStaff.LevelPassiveMoveSpeed;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Move Speed "
                             + heroStaff.LevelPassiveMoveSpeed.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 4:
            if (heroStaff.LevelPassiveCritChance == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradePassiveCrit [heroStaff.LevelPassiveCritChance]) {
                if (heroStaff.LevelPassiveCritChance == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradePassiveCrit [heroStaff.LevelPassiveCritChance];
                ++heroStaff.LevelPassiveCritChance;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Passive Crit "
                             + heroStaff.LevelPassiveCritChance.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 5:
            if (heroStaff.LevelPassiveHealthRegen == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradePassiveRegen [heroStaff.LevelPassiveHealthRegen]) {
                if (heroStaff.LevelPassiveHealthRegen == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradePassiveRegen [heroStaff.LevelPassiveHealthRegen];
                ++heroStaff.LevelPassiveHealthRegen;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Passive Regen "
                             + heroStaff.LevelPassiveHealthRegen.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;

        case 6:
            if (heroStaff.LevelSkill1 == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradeSkill1 [heroStaff.LevelSkill1]) {
                if (heroStaff.LevelSkill1 == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradeSkill1 [heroStaff.LevelSkill1];
                ++heroStaff.LevelSkill1;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Liet Dia "
                             + heroStaff.LevelSkill1.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 7:
            if (heroStaff.LevelSkill2 == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradeSkill2 [heroStaff.LevelSkill2]) {
                if (heroStaff.LevelSkill2 == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradeSkill2 [heroStaff.LevelSkill2];
                ++heroStaff.LevelSkill2;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Chem Gio "
                             + heroStaff.LevelSkill2.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 8:
            if (heroStaff.LevelSkill3 == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradeSkill3 [heroStaff.LevelSkill3]) {
                if (heroStaff.LevelSkill3 == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradeSkill3 [heroStaff.LevelSkill3];
                ++heroStaff.LevelSkill3;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Kiem Vu"
                             + heroStaff.LevelSkill3.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        case 9:
            if (heroStaff.LevelSkill4 == 5) {
                return;
            }
            if (gameData.TotalCoin >= heroStaff.priceToUpgradeSkill4 [heroStaff.LevelSkill4]) {
                if (heroStaff.LevelSkill4 == 0)
                    ++questData.SkillLearnedNumber;
                gameData.TotalCoin -= heroStaff.priceToUpgradeSkill4 [heroStaff.LevelSkill4];
                ++heroStaff.LevelSkill4;
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade Skill", "On Click", "Ultimate "
                             + heroStaff.LevelSkill4.ToString());
            } else {
                canvasNotification.SetActive(true);
            }
            break;
        default:
            // Reached when no skill is selected; the redraw below still runs, and
            // ShowSkillLevel(-1) logs its own mismatch.
            Debug.Log ("Skill not match");
            break;
        }
        
        // Redraws in order: totals, then the detail panel, then this skill's badge and covers, so
        // the panel already shows the new level and price.
        ShowInfo ();
        ShowUpgradeInfo ();
        ShowSkillLevel (selectedSkill);
        // Read after the switch: a shortfall has just opened the notification, so the plain press
        // sound plays; otherwise the purchase sound plays. If the notification was already open
        // before the call, the press sound plays even after a purchase.
        if (canvasNotification.activeSelf) {
            soundManager.MakePressButtonSound();
        } else {
            soundManager.MakeMenuEffectSound(MenuSoundEffect.BUYPOWERUP);
        }
    }
    #endregion
    #region TO SELECT MAP
    /// <summary>
    /// Loads the scene at build index 1.
    /// </summary>
    public void BackToSelectMap ()
    {
        Application.LoadLevel (1);
    }
    #endregion
    #region TO CONVERTOR
    public void ToConvertor ()
    {
        // Saves the current scene's build index in PlayerPrefs under "LastScene" before leaving,
        // so it can still be read after the load.
        PlayerPrefs.SetInt ("LastScene", Application.loadedLevel);
        Application.LoadLevel (7);
    }
    #endregion
    /// <summary>
    /// Refreshes one skill's badge and lifts the lock covers that this skill's level helps unlock.
    /// A learned skill shows its level and an unlearned one shows "+". Covers that also depend on
    /// hero level are lifted only once that level is reached, so they stay on after the skill is
    /// learned until a later call finds the level met.
    /// </summary>
    public void ShowSkillLevel (int skillID)
    {
        switch (skillID) {
        case 0:
            if (heroStaff.LevelPassiveDamage > 0) {
                // coverSkill 0 follows the Health condition from ShowUpgradeInfo: Attack learned
                // and hero level 3.
                if (heroStaff.Level >= 3) {
                    coverSkill [0].SetActive (false);
                }
                // coverSkill 5 follows the Earthquake condition, which needs Attack only.
                coverSkill [5].SetActive (false);
                // Toggling the badge off and then on makes Unity run its disable and enable
                // callbacks again before the new text is set.
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelPassiveDamage.ToString ();                
            } else {
                listTextLevelSkill [skillID].text = "+";
                // While Attack is unlearned, both covers it controls are put back on.
                coverSkill [0].SetActive (true);
                coverSkill [5].SetActive (true);
            }
            break;
        case 1:
            if (heroStaff.LevelPassiveArmor > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelPassiveArmor.ToString ();
                // coverSkill 8 is God's Strength: it is lifted from case 1, 4 or 8, whichever runs
                // once Armour, Critical and Blade Dance are all learned at hero level 15, and no
                // case puts it back on.
                if (heroStaff.Level >= 15 && heroStaff.LevelPassiveCritChance > 0 && heroStaff.LevelSkill3 > 0) {
                    coverSkill [8].SetActive (false);
                }
            } else {
                // No cover is put back on here.
                listTextLevelSkill [skillID].text = "+";
            }
            break;
        case 2:
            if (heroStaff.LevelPassiveMaxHealth > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelPassiveMaxHealth.ToString ();
                // coverSkill 1 matches Toughness (Health learned, level 5) and coverSkill 2
                // matches Speed (Health learned, level 7).
                if (heroStaff.Level >= 5) {
                    coverSkill [1].SetActive (false);
                }
                if (heroStaff.Level >= 7) {
                    coverSkill [2].SetActive (false);
                }
            } else {
                listTextLevelSkill [skillID].text = "+";
                coverSkill [1].SetActive (true);
                coverSkill [2].SetActive (true);
            }
            break;
        case 3:
            if (heroStaff.LevelPassiveMoveSpeed > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelPassiveMoveSpeed.ToString ();
                // coverSkill 4 matches Critical: Speed learned and hero level 10.
                if (heroStaff.Level >= 10) {
                    coverSkill [4].SetActive (false);
                }
            } else {
                listTextLevelSkill [skillID].text = "+";
                coverSkill [4].SetActive (true);
            }
            break;
        case 4:
            if (heroStaff.LevelPassiveCritChance > 0) {
               
                    listTextLevelSkill[skillID].gameObject.SetActive(false);
                    listTextLevelSkill [skillID].gameObject.SetActive (true);
                    listTextLevelSkill [skillID].text = heroStaff.LevelPassiveCritChance.ToString ();
                    if (heroStaff.Level >= 15 && heroStaff.LevelPassiveArmor > 0 && heroStaff.LevelSkill3 > 0) {
                        coverSkill [8].SetActive (false);
                    }

            } else {
                listTextLevelSkill [skillID].text = "+";
            }
            break;
        case 5:
            if (heroStaff.LevelPassiveHealthRegen > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelPassiveHealthRegen.ToString ();
                // coverSkill 3 matches Armour: Toughness learned and hero level 10.
                if (heroStaff.Level >= 10) {
                    coverSkill [3].SetActive (false);
                }
            } else {
                listTextLevelSkill [skillID].text = "+";
                coverSkill [3].SetActive (true);
            }
            break;
        case 6:
            if (heroStaff.LevelSkill1 > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelSkill1.ToString ();
                // coverSkill 6 matches Blade Fury: Earthquake learned and hero level 8.
                if (heroStaff.Level >= 8) {
                    coverSkill [6].SetActive (false);
                }
            } else {
                listTextLevelSkill [skillID].text = "+";
                coverSkill [6].SetActive (true);
            }
            break;
        case 7:
            if (heroStaff.LevelSkill2 > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelSkill2.ToString ();
                // coverSkill 7 matches Blade Dance: Blade Fury learned and hero level 12.
                if (heroStaff.Level >= 12) {
                    coverSkill [7].SetActive (false);
                }
            } else {
                listTextLevelSkill [skillID].text = "+";
                coverSkill [7].SetActive (true);
            }
            break;
        case 8:
            if (heroStaff.LevelSkill3 > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelSkill3.ToString ();
                if (heroStaff.Level >= 15 && heroStaff.LevelPassiveArmor > 0 && heroStaff.LevelPassiveCritChance > 0) {
                    coverSkill [8].SetActive (false);
                }
            } else {
                listTextLevelSkill [skillID].text = "+";
            }
            break;
        case 9:
            // God's Strength lifts no cover, so only its badge changes.
            if (heroStaff.LevelSkill4 > 0) {
                listTextLevelSkill[skillID].gameObject.SetActive(false);
                listTextLevelSkill [skillID].gameObject.SetActive (true);
                listTextLevelSkill [skillID].text = heroStaff.LevelSkill4.ToString ();
            } else {
                listTextLevelSkill [skillID].text = "+";
            }
            break;
        default:
            // Reached with -1 when UpgradeSkill runs with nothing selected.
            Debug.Log ("Not Match ID");
            break;
        }
    }









    /// <summary>
    /// Forces a full garbage collection, then loads the scene at build index 8.
    /// </summary>
    public void ToHelp ()
    {
        System.GC.Collect ();
        Application.LoadLevel (8);
    }


}
