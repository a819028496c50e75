/*
 * Holds the hero's stats, passive and active skill levels, and suit data as a ScriptableObject
 * whose serialized fields give the inspector defaults, while most gameplay values are saved in
 * PlayerPrefs under the field's own name. Getters read the saved value, often falling back to the
 * field, and write it back into the field. Setters chain: raising the hero level, a passive level
 * or the suit level adds to the base stats through their saving setters. Most passive upgrades
 * then re-run the ultimate's level setter so its bonuses follow the new stats. Skills 1 to 3
 * derive damage and delay from inspector indices.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

[Serializable]
public class HeroStaff : ScriptableObject
{
    /// <summary>
    /// These inspector values are the starting stats: getters that pass the field as the
    /// PlayerPrefs default return them until a value has been saved.
    /// </summary>
    [Header("Current Staff")]
    [SerializeField] ObscuredInt armorSetLevel;
    [SerializeField] float moveSpeed;
    [SerializeField] ObscuredInt maxHealth;
    [SerializeField] ObscuredInt damage;
    [SerializeField] ObscuredInt armor;
    [SerializeField] ObscuredInt level;
    [SerializeField] ObscuredInt currentExp;
    [SerializeField] ObscuredInt levelExp;
    [SerializeField] ObscuredFloat critChance;
    [SerializeField] ObscuredInt healthRegen;
    [SerializeField] ObscuredInt ability;
    /// <summary>
    /// Plain inspector values, read and written only through their matching properties below and
    /// never saved to PlayerPrefs.
    /// </summary>
    [Header("Bonus Staff On Level Up")]
    [SerializeField] ObscuredInt damageOnLevelUp;
    [SerializeField] ObscuredInt armorOnLevelUp;
    [SerializeField] ObscuredInt maxHealthOnLevelUp;
    [SerializeField] ObscuredInt expLevelOnLevelUp;

    #region PASSIVE SKILL
    /// <summary>
    /// Each passive has a saved level and an inspector-only per-level amount; each assignment of
    /// the level adds that amount once to the base stat.
    /// </summary>
    [Header("PASSIVE SKILL", order = 2)]

    #region Damage
    [Header("Damage", order = 3)]
    [SerializeField] int levelPassiveDamage;
    [SerializeField] int passiveDamagePerLevel;
    #endregion

    #region Armor
    [Header("Armor", order = 3)]
    [SerializeField] int levelPassiveArmor;
    [SerializeField] int passiveArmorPerLevel;
    #endregion

    #region Max Health
    [Header("Max Health", order = 3)]
    [SerializeField] int levelPassiveMaxHealth;
    [SerializeField] int passiveMaxHealthPerLevel;
    #endregion

    #region Move Speed
    [Header("Move Speed", order = 3)]
    [SerializeField] int levelPassiveMoveSpeed;
    [SerializeField] float passiveMoveSpeedPerLevel;
    #endregion

    #region Critical Chance
    [Header("Critical Chance", order = 3)]
    [SerializeField] int levelPassiveCritChance;
    [SerializeField] float passiveCritChancePerLevel;
    #endregion

    #region Health Regen
    [Header("Health Regen (unit/per 5 sec)", order = 3)]
    [SerializeField] int levelPassiveHealthRegen;
    [SerializeField] int passiveHealthRegenPerLevel;
    #endregion

    #endregion

    #region ACTIVE SKILL

    [Header("ACTIVE SKILL", order = 1)]
    [Header("Skills' Damage = LevelSkill * Index1 + Index2", order = 2)]
    [Header("Skill Delay = Index3 - LevelSkill * Index4", order = 2)]

    #region Skill 1 - Liệt Địa
    [Header("Skill 1 (Liệt Địa)", order = 3)]
    [SerializeField] int levelSkill1;
    [SerializeField] ObscuredInt skill1Damage;
    [SerializeField] ObscuredInt skill1Delay;
    [SerializeField] int skill1Index1;
    [SerializeField] int skill1Index2;
    [SerializeField] int skill1Index3;
    [SerializeField] int skill1Index4;
    #endregion

    #region Skill 2 - Trảm Phong
    [Header("Skill 2 (Trảm Phong)", order = 3)]
    [SerializeField] int levelSkill2;
    [SerializeField] int skill2Damage;
    [SerializeField] int skill2Delay;
    [SerializeField] int skill2Index1;
    [SerializeField] int skill2Index2;
    [SerializeField] int skill2Index3;
    [SerializeField] int skill2Index4;
    #endregion

    #region Skill 3 - Kiếm Vũ
    [Header("Skill 3 (Kiếm Vũ)", order = 3)]
    [SerializeField] int levelSkill3;
    [SerializeField] int skill3Damage;
    [SerializeField] int skill3Delay;
    [SerializeField] int skill3Index1;
    [SerializeField] int skill3Index2;
    [SerializeField] int skill3Index3;
    [SerializeField] int skill3Index4;
    #endregion

    #region Skill 4 - Ultimate Skill - Ma Thần Hàng Lâm
    /// <summary>
    /// The ultimate does not follow the header formulas: each bonus is level times an index times
    /// the hero's current stat, and its delay is DelayIndex1 minus level times DelayIndex2.
    /// </summary>
    [Header("Skill 4 - Ultimate Skill (Ma Thần Hàng Lâm)", order = 3)]
    [SerializeField] int levelSkill4;
    [SerializeField] int skill4Damage;
    [SerializeField] int skill4Armor;
    [SerializeField] float skill4Speed;
    [SerializeField] float skill4Crit;
    [SerializeField] int skill4Delay;

    /// <summary>
    /// Float indices scale the hero's stats, so an index of 0.1 gives a tenth of the stat per
    /// ultimate level.
    /// </summary>
    [SerializeField] float skill4DamageIndex;
    [SerializeField] float skill4ArmorIndex;
    [SerializeField] float skill4CritIndex;
    [SerializeField] float skill4SpeedIndex;
    /// <summary>
    /// DelayIndex1 is the ultimate's delay at level 0, and DelayIndex2 is taken off for each level.
    /// </summary>
    [SerializeField] int skill4DelayIndex1;
    [SerializeField] int skill4DelayIndex2;
    #endregion
    #endregion

    #region SKILLS UPGRADE PRICE
    [Header("SKILLS UPGRADE PRICE")]
    //PRICE FOR SKILL1
    public int[] priceToUpgradeSkill1;
    //PRICE FOR SKILL2
    public int[] priceToUpgradeSkill2;
    //PRICE FOR SKILL3
    public int[] priceToUpgradeSkill3;
    //PRICE FOR SKILL4
    public int[] priceToUpgradeSkill4;

    //PRICE FOR PASSIVE SKILL DAMAGE
    public int[] priceToUpgradePassiveDamage;
    //PRICE FOR PASSIVE SKILL ARMOR
    public int[] priceToUpgradePassiveArmor;
    //PRICE FOR PASSIVE SKILL MAX HEALTH
    public int[] priceToUpgradePassiveMaxHealth;
    //PRICE FOR PASSIVE SKILL CRIT
    public int[] priceToUpgradePassiveCrit;
    //PRICE FOR PASSIVE SKILL SPEED
    public int[] priceToUpgradePassiveSpeed;
    //PRICE FOR PASSIVE SKILL REGEN
    public int[] priceToUpgradePassiveRegen;
    #endregion

    #region Armor Suit Upgrade Price
    /// <summary>
    /// The five suits match ArmorSetLevel values 1 to 5, and each suit's stats are what
    /// ArmorSetLevel adds to the base stats.
    /// </summary>
    [Header("Armor Suit Upgrade Price")]
    [SerializeField] UpgradeSuitPrice suit1UpgradePrice;
    [SerializeField] UpgradeSuitPrice suit2UpgradePrice;
    [SerializeField] UpgradeSuitPrice suit3UpgradePrice;
    [SerializeField] UpgradeSuitPrice suit4UpgradePrice;
    [SerializeField] UpgradeSuitPrice suit5UpgradePrice;

    #endregion

    #region Suit's Staff
    [Header("Suit's Staff")]
    [SerializeField] SuitStaff suit1Staff;
    [SerializeField] SuitStaff suit2Staff;
    [SerializeField] SuitStaff suit3Staff;
    [SerializeField] SuitStaff suit4Staff;
    [SerializeField] SuitStaff suit5Staff;
    #endregion

    #region Properties
    public int ArmorSetLevel
    {
        get
        {
            // A suit level that was never saved reads as 0, which matches no suit.
            armorSetLevel = PlayerPrefs.GetInt("armorSetLevel", 0);
            return armorSetLevel;
        }
        set
        {
            armorSetLevel = value;
            PlayerPrefs.SetInt("armorSetLevel", armorSetLevel);
            // The chosen suit's bonuses are added to the current stats rather than replacing the
            // previous suit's. Each assignment of 1 to 5, even of the same level again, therefore
            // stacks another set. 0 or any other value only saves the level.
            switch (armorSetLevel)
            {
                // Each stat is read and raised through its property, so every line also saves the
                // new stat at once.
                case 1:
                    Damage += Suit1Staff.DamagePlus;
                    Armor += Suit1Staff.ArmorPlus;
                    MaxHealth += Suit1Staff.MaxHealthPlus;
                    CritChance += Suit1Staff.CritPlus;
                    MoveSpeed += Suit1Staff.SpeedPlus;
                    break;
                case 2:
                    Damage += Suit2Staff.DamagePlus;
                    Armor += Suit2Staff.ArmorPlus;
                    MaxHealth += Suit2Staff.MaxHealthPlus;
                    CritChance += Suit2Staff.CritPlus;
                    MoveSpeed += Suit2Staff.SpeedPlus;
                    break;
                case 3:
                    Damage += Suit3Staff.DamagePlus;
                    Armor += Suit3Staff.ArmorPlus;
                    MaxHealth += Suit3Staff.MaxHealthPlus;
                    CritChance += Suit3Staff.CritPlus;
                    MoveSpeed += Suit3Staff.SpeedPlus;
                    break;
                case 4:
                    Damage += Suit4Staff.DamagePlus;
                    Armor += Suit4Staff.ArmorPlus;
                    MaxHealth += Suit4Staff.MaxHealthPlus;
                    CritChance += Suit4Staff.CritPlus;
                    MoveSpeed += Suit4Staff.SpeedPlus;
                    break;
                case 5:
                    Damage += Suit5Staff.DamagePlus;
                    Armor += Suit5Staff.ArmorPlus;
                    MaxHealth += Suit5Staff.MaxHealthPlus;
                    CritChance += Suit5Staff.CritPlus;
                    MoveSpeed += Suit5Staff.SpeedPlus;
                    break;
                default:
                    break;
            }
        }
    }

    public float MoveSpeed
    {
        get
        {
            // Falls back to the inspector value until a speed is saved, then the field holds the
            // saved figure. MaxHealth, Damage, Armor, LevelExp and CritChance follow the same
            // pattern.
            moveSpeed = PlayerPrefs.GetFloat("moveSpeed", moveSpeed);
            return moveSpeed;
        }
        set
        {
            moveSpeed = value;
            PlayerPrefs.SetFloat("moveSpeed", moveSpeed);
        }
    }

    public int MaxHealth
    {
        get
        {
            maxHealth = PlayerPrefs.GetInt("maxHealth", maxHealth);
            return maxHealth;
        }
        set
        {
            maxHealth = value;
            PlayerPrefs.SetInt("maxHealth", maxHealth);

        }
    }

    public int Damage
    {
        get
        {
            damage = PlayerPrefs.GetInt("damage", damage);
            return damage;
        }
        set
        {
            damage = value;
            PlayerPrefs.SetInt("damage", damage);

        }
    }

    public int Armor
    {
        get
        {
            armor = PlayerPrefs.GetInt("armor", armor);
            return armor;
        }
        set
        {
            armor = value;
            PlayerPrefs.SetInt("armor", armor);
        }
    }

    public int Level
    {
        get
        {
            // A level that was never saved reads as 1, so the first Level++ goes from 1 to 2.
            level = PlayerPrefs.GetInt("level", 1);
            return level;
        }
        set
        {
            // The old level is read from storage, so assigning a lower value gives a negative gain
            // and the stats below shrink by the same steps.
            int before = Level;
            level = value;
            if (level > 25)
            {
                level = 25;
            }
            PlayerPrefs.SetInt("level", level);
            int gained = level - before;
            // Level is clamped to 25 before it is stored, so the gain below is that of the capped
            // value. Each level adds its own gain to Damage, Armor, CritChance, MaxHealth and
            // MoveSpeed, on top of any passive or suit bonus added earlier. From level 1 to 3 on
            // the base stats: damage 69, armor 8, crit 5.6, max health 1300, level exp 1600, speed 2.8.
            Damage += gained * 3;
            Armor += gained * 1;
            CritChance += gained * 0.2f;
            MaxHealth += gained * 100;
            // Experience needed for the next level is 100 times (level + 1) squared: level 1 needs
            // 400, and the cap of 25 needs 67600.
            LevelExp = 100 * (level + 1) * (level + 1);
            MoveSpeed += gained * 0.1f;
        }
    }

    public int CurrentExp
    {
        get
        {
            currentExp = PlayerPrefs.GetInt("currentExp", 0);
            return currentExp;
        }
        set
        {
            currentExp = value;
            PlayerPrefs.SetInt("currentExp", value);
        }
    }

    public int LevelExp
    {
        get
        {
            // Until the level first changes this is the inspector value, since in this class only
            // the Level setter computes it.
            levelExp = PlayerPrefs.GetInt("levelExp", levelExp);
            return levelExp;
        }
        set
        {
            levelExp = value;
            PlayerPrefs.SetInt("levelExp", value);
        }
    }

    public float CritChance
    {
        get
        {
            critChance = PlayerPrefs.GetFloat("critChance", critChance);
            return critChance;
        }
        set
        {
            critChance = value;
            PlayerPrefs.SetFloat("critChance", value);
        }
    }

    public int HealthRegen
    {
        get
        {
            // No fallback is passed, so a regen that was never saved reads as 0 rather than the
            // inspector value.
            healthRegen = PlayerPrefs.GetInt("healthRegen");
            return healthRegen;
        }
        set
        {
            healthRegen = value;
            PlayerPrefs.SetInt("healthRegen", value);
        }
    }

    public int Ability
    {
        get
        {
            // Computed on each read from the saved stats and truncated to int. Damage 50, armor
            // 10, max health 1000 and crit 5 give 150 + 20 + 1000 + 500 = 1670. The field only
            // holds the last result.
            ability = (int)(Damage * 3 + Armor * 2 + MaxHealth + CritChance * Damage * 2f);
            return ability;
        }
    }

    public int DamageOnLevelUp
    {
        get => damageOnLevelUp;
        set => damageOnLevelUp = value;
    }

    public int ArmorOnLevelUp
    {
        get => armorOnLevelUp;
        set => armorOnLevelUp = value;
    }

    public int MaxHealthOnLevelUp
    {
        get => maxHealthOnLevelUp;
        set => maxHealthOnLevelUp = value;
    }

    public int ExpLevelOnLevelUp
    {
        get => expLevelOnLevelUp;
        set => expLevelOnLevelUp = value;
    }

    /// <summary>
    /// Charges the current level's cost before raising the level, because Level++ rewrites LevelExp
    /// for the next level. With 500 exp at level 1 (cost 400), exp becomes 100, the level becomes 2
    /// and the next cost is 900. A shortfall is clamped to 0 rather than refused. At level 25 the
    /// exp is still spent, while the cap leaves the level and stats unchanged.
    /// </summary>
    public void EditStaffOnLevelUp()
    {
        CurrentExp -= LevelExp;
        if (CurrentExp < 0)
        {
            CurrentExp = 0;
        }
        Level++;
    }
    /// <summary>
    /// Forces a level-up whatever exp was earned: exp is set to exactly the cost, so it is 0
    /// afterwards and any surplus is dropped.
    /// </summary>
    public void UpLevel()
    {
        CurrentExp = LevelExp;
        EditStaffOnLevelUp();
    }

    public int PassiveDamagePerLevel
    {
        get => passiveDamagePerLevel;
        set
        {
            passiveDamagePerLevel = value;
        }
    }

    public int LevelPassiveDamage
    {
        get
        {
            levelPassiveDamage = PlayerPrefs.GetInt("levelPassiveDamage", 0);
            return levelPassiveDamage;
        }
        set
        {
            levelPassiveDamage = value;
            PlayerPrefs.SetInt("levelPassiveDamage", levelPassiveDamage);
            // The amount is added once per assignment, whatever the step: with 5 per level, going
            // from 2 to 4 in one set adds 5, not 10, and setting a lower level still adds.
            Damage += passiveDamagePerLevel;
            // Reassigning the ultimate's level re-derives its bonuses from the stat just raised.
            // The level is read through LevelSkill4, so the saved one is kept.
            LevelSkill4 = LevelSkill4;
        }
    }

    public int PassiveArmorPerLevel
    {
        get => passiveArmorPerLevel;
        set
        {
            passiveArmorPerLevel = value;
        }
    }

    public int LevelPassiveArmor
    {
        get
        {
            levelPassiveArmor = PlayerPrefs.GetInt("levelPassiveArmor", 0);
            return levelPassiveArmor;
        }
        set
        {
            levelPassiveArmor = value;
            PlayerPrefs.SetInt("levelPassiveArmor", levelPassiveArmor);
            Armor += passiveArmorPerLevel;
            LevelSkill4 = LevelSkill4;
        }
    }

    public int PassiveMaxHealthPerLevel
    {
        get => passiveMaxHealthPerLevel;
        set
        {
            passiveMaxHealthPerLevel = value;
        }
    }

    public int LevelPassiveMaxHealth
    {
        get
        {
            levelPassiveMaxHealth = PlayerPrefs.GetInt("levelPassiveMaxHealth", 0);
            return levelPassiveMaxHealth;
        }
        set
        {
            levelPassiveMaxHealth = value;
            PlayerPrefs.SetInt("levelPassiveMaxHealth", levelPassiveMaxHealth);
            MaxHealth += passiveMaxHealthPerLevel;
            LevelSkill4 = LevelSkill4;
        }
    }

    public float PassiveMoveSpeedPerLevel
    {
        get => passiveMoveSpeedPerLevel;
        set
        {
            passiveMoveSpeedPerLevel = value;
        }
    }

    public int LevelPassiveMoveSpeed
    {
        get
        {
            levelPassiveMoveSpeed = PlayerPrefs.GetInt("levelPassiveMoveSpeed", 0);
            return levelPassiveMoveSpeed;
        }
        set
        {
            levelPassiveMoveSpeed = value;
            PlayerPrefs.SetInt("levelPassiveMoveSpeed", levelPassiveMoveSpeed);
            // The speed and crit passives use float per-level amounts but add them the same way as
            // the integer passives.
            MoveSpeed += passiveMoveSpeedPerLevel;
            LevelSkill4 = LevelSkill4;
        }
    }

    public float PassiveCritChancePerLevel
    {
        get => passiveCritChancePerLevel;
        set
        {
            passiveCritChancePerLevel = value;
        }
    }

    public int LevelPassiveCritChance
    {
        get
        {
            levelPassiveCritChance = PlayerPrefs.GetInt("levelPassiveCritChance", 0);
            return levelPassiveCritChance;
        }
        set
        {
            levelPassiveCritChance = value;
            PlayerPrefs.SetInt("levelPassiveCritChance", levelPassiveCritChance);
            CritChance += passiveCritChancePerLevel;
            LevelSkill4 = LevelSkill4;
        }
    }

    public int PassiveHealthRegenPerLevel
    {
        get => passiveHealthRegenPerLevel;
        set
        {
            passiveHealthRegenPerLevel = value;
        }
    }

    public int LevelPassiveHealthRegen
    {
        get
        {
            levelPassiveHealthRegen = PlayerPrefs.GetInt("levelPassiveHealthRegen", 0);
            return levelPassiveHealthRegen;
        }
        set
        {
            levelPassiveHealthRegen = value;
            PlayerPrefs.SetInt("levelPassiveHealthRegen", levelPassiveHealthRegen);
            // Unlike the other passives, this one does not re-derive the ultimate, since none of
            // the ultimate's bonuses use health regen.
            HealthRegen += passiveHealthRegenPerLevel;
        }
    }

    public int Skill1Damage
    {
        get
        {
            // Falls back to the inspector value, so until a damage is saved the skill's damage is
            // the field, not the header formula.
            skill1Damage = PlayerPrefs.GetInt("skill1Damage", skill1Damage);
            return skill1Damage;
        }
        set
        {
            skill1Damage = value;
            PlayerPrefs.SetInt("skill1Damage", skill1Damage);
        }
    }

    public int Skill1Delay
    {
        get
        {
            // Reads 30 until a delay is saved; Skill2Delay and Skill3Delay fall back to 30 and 35
            // the same way.
            skill1Delay = PlayerPrefs.GetInt("skill1Delay", 30);
            return skill1Delay;
        }
        set
        {
            skill1Delay = value;
            PlayerPrefs.SetInt("skill1Delay", skill1Delay);
        }
    }

    public int LevelSkill1
    {
        get
        {
            levelSkill1 = PlayerPrefs.GetInt("levelSkill1", 0);
            return levelSkill1;
        }
        set
        {
            levelSkill1 = value;
            PlayerPrefs.SetInt("levelSkill1", levelSkill1);
            // Damage and delay are rebuilt from the level on each set: indices 10, 50, 30 and 2 at
            // level 3 give damage 80 and delay 24. The delay is not clamped, so level times Index4
            // at or above Index3 gives zero or less.
            Skill1Damage = levelSkill1 * skill1Index1 + skill1Index2;
            Skill1Delay = skill1Index3 - levelSkill1 * skill1Index4;
        }
    }

    public int Skill2Damage
    {
        get
        {
            skill2Damage = PlayerPrefs.GetInt("skill2Damage", skill2Damage);
            return skill2Damage;
        }
        set
        {
            skill2Damage = value;
            PlayerPrefs.SetInt("skill2Damage", skill2Damage);
        }
    }

    public int Skill2Delay
    {
        get
        {
            skill2Delay = PlayerPrefs.GetInt("skill2Delay", 30);
            return skill2Delay;
        }
        set
        {
            skill2Delay = value;
            PlayerPrefs.SetInt("skill2Delay", skill2Delay);
        }
    }

    public int LevelSkill2
    {
        get
        {
            levelSkill2 = PlayerPrefs.GetInt("levelSkill2", 0);
            return levelSkill2;
        }
        set
        {
            levelSkill2 = value;
            PlayerPrefs.SetInt("levelSkill2", levelSkill2);
            Skill2Damage = levelSkill2 * skill2Index1 + skill2Index2;
            Skill2Delay = skill2Index3 - levelSkill2 * skill2Index4;
        }
    }

    public int Skill3Damage
    {
        get
        {
            skill3Damage = PlayerPrefs.GetInt("skill3Damage", skill3Damage);
            return skill3Damage;
        }
        set
        {
            skill3Damage = value;
            PlayerPrefs.SetInt("skill3Damage", skill3Damage);
        }
    }

    public int Skill3Delay
    {
        get
        {
            skill3Delay = PlayerPrefs.GetInt("skill3Delay", 35);
            return skill3Delay;
        }
        set
        {
            skill3Delay = value;
            PlayerPrefs.SetInt("skill3Delay", skill3Delay);
        }
    }

    public int LevelSkill3
    {
        get
        {
            levelSkill3 = PlayerPrefs.GetInt("levelSkill3", 0);
            return levelSkill3;
        }
        set
        {
            levelSkill3 = value;
            PlayerPrefs.SetInt("levelSkill3", levelSkill3);
            Skill3Damage = levelSkill3 * skill3Index1 + skill3Index2;
            Skill3Delay = skill3Index3 - levelSkill3 * skill3Index4;
        }
    }

    public int Skill4Damage
    {
        get
        {
            // Unlike skills 1 to 3, the ultimate's bonuses read as 0 until LevelSkill4 first saves
            // them, and its delay reads 45.
            skill4Damage = PlayerPrefs.GetInt("skill4Damage", 0);
            return skill4Damage;
        }
        set
        {
            skill4Damage = value;
            PlayerPrefs.SetInt("skill4Damage", skill4Damage);
        }
    }

    public int Skill4Armor
    {
        get
        {
            skill4Armor = PlayerPrefs.GetInt("skill4Armor", 0);
            return skill4Armor;
        }
        set
        {
            skill4Armor = value;
            PlayerPrefs.SetInt("skill4Armor", skill4Armor);
        }
    }

    public float Skill4Speed
    {
        get
        {
            skill4Speed = PlayerPrefs.GetFloat("skill4Speed", 0f);
            return skill4Speed;
        }
        set
        {
            skill4Speed = value;
            PlayerPrefs.SetFloat("skill4Speed", skill4Speed);
        }
    }

    public float Skill4Crit
    {
        get
        {
            skill4Crit = PlayerPrefs.GetFloat("skill4Crit", 0f);
            return skill4Crit;
        }
        set
        {
            skill4Crit = value;
            PlayerPrefs.SetFloat("skill4Crit", skill4Crit);
        }
    }

    public int LevelSkill4
    {
        get
        {
            levelSkill4 = PlayerPrefs.GetInt("levelSkill4", 0);
            return levelSkill4;
        }
        set
        {
            // Passive setters assign the saved level back to this property to refresh the bonuses,
            // so anything added here also runs on every such passive upgrade.
            levelSkill4 = value;
            PlayerPrefs.SetInt("levelSkill4", levelSkill4);
            // The bonuses use the backing fields damage, armor, moveSpeed and critChance, not
            // their getters. They scale with whatever those fields last held: the inspector value,
            // or the figure last read or written through the property. Level 2, index 0.5 and
            // damage 60 give a damage bonus of 60.
            Skill4Damage = (int)(levelSkill4 * skill4DamageIndex * damage);
            Skill4Armor = (int)(levelSkill4 * skill4ArmorIndex * armor);
            Skill4Speed = levelSkill4 * skill4SpeedIndex * moveSpeed;
            Skill4Crit = levelSkill4 * skill4CritIndex * critChance;
            // At level 0 every bonus is 0 and the delay equals DelayIndex1. The delay is not
            // clamped, so it can reach zero or below at high levels.
            Skill4Delay = skill4DelayIndex1 - levelSkill4 * skill4DelayIndex2;
        }
    }

    public int Skill4Delay
    {
        get
        {
            skill4Delay = PlayerPrefs.GetInt("skill4Delay", 45);
            return skill4Delay;
        }
        set
        {
            skill4Delay = value;
            PlayerPrefs.SetInt("skill4Delay", skill4Delay);
        }
    }
    public UpgradeSuitPrice Suit1UpgradePrice
    {
        get => suit1UpgradePrice;
        set => suit1UpgradePrice = value;
    }

    public UpgradeSuitPrice Suit2UpgradePrice
    {
        get => suit2UpgradePrice;
        set => suit2UpgradePrice = value;
    }

    public UpgradeSuitPrice Suit3UpgradePrice
    {
        get => suit3UpgradePrice;
        set => suit3UpgradePrice = value;
    }

    public UpgradeSuitPrice Suit4UpgradePrice
    {
        get => suit4UpgradePrice;
        set => suit4UpgradePrice = value;
    }

    public UpgradeSuitPrice Suit5UpgradePrice
    {
        get => suit5UpgradePrice;
        set => suit5UpgradePrice = value;
    }

    public SuitStaff Suit1Staff
    {
        get => suit1Staff;
        set => suit1Staff = value;
    }

    public SuitStaff Suit2Staff
    {
        get => suit2Staff;
        set => suit2Staff = value;
    }

    public SuitStaff Suit3Staff
    {
        get => suit3Staff;
        set => suit3Staff = value;
    }

    public SuitStaff Suit4Staff
    {
        get => suit4Staff;
        set => suit4Staff = value;
    }

    public SuitStaff Suit5Staff
    {
        get => suit5Staff;
        set => suit5Staff = value;
    }
    #endregion
}
