/*
 * Keeps the player's sound, music and vibration switches, the selected menu and gameplay music
 * indices, and each booster's owned count and in-use flag, all saved in PlayerPrefs or
 * ObscuredPrefs. Each getter reads the saved value and copies it into the matching serialized
 * field before returning it. The fields therefore mirror storage only after a read or a write, and
 * nothing is cached between calls.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// This is a struct, so a setter called on a copy still saves the value, but only that copy's field
/// changes. priceGem and boosterInfo are plain inspector data and are not saved.
/// </summary>
[System.Serializable]
public struct BoosterOnStart
{
    [SerializeField] BoosterType boosterType;
    [SerializeField] int ownedNum;
    [SerializeField] bool inUse;
    public int priceGem;
    public string boosterInfo;

    public int OwnedNum
    {
        get
        {
            // The key joins the enum name and a suffix, e.g. SPEED gives "SPEEDBoosterOwned"; a
            // key never saved reads as 0.
            ownedNum = PlayerPrefs.GetInt(boosterType + "BoosterOwned");
            return ownedNum;
        }
        set
        {
            PlayerPrefs.SetInt(boosterType + "BoosterOwned", value);
            ownedNum = value;
        }
    }

    public bool InUse
    {
        get
        {
            // The in-use flag lives in ObscuredPrefs while the owned count lives in PlayerPrefs,
            // so a booster's two values sit in different stores.
            inUse = ObscuredPrefs.GetBool(boosterType + "BoosterInUse");
            return inUse;
        }
        set
        {
            ObscuredPrefs.SetBool(boosterType + "BoosterInUse", value);
            inUse = value;
        }
    }
}

public class GameSetting : ScriptableObject
{
    public bool soundOn;
    public bool musicOn;
    public bool vibrateOn;

    public int currentGameplayMusicIndex = 0;
    public int currentMenuMusicIndex = 0;

    public bool SoundOn
    {
        get
        {
            // Reads as true until first saved. The setter below writes storage only, so the field
            // catches up on the next get; MusicOn and VibrateOn work the same way.
            soundOn = ObscuredPrefs.GetBool("soundOn", true);
            return soundOn;
        }
        set => ObscuredPrefs.SetBool("soundOn", value);

    }

    public bool MusicOn
    {
        get
        {
            musicOn = ObscuredPrefs.GetBool("musicOn", true);
            return musicOn;
        }
        set => ObscuredPrefs.SetBool("musicOn", value);

    }

    public bool VibrateOn
    {
        get
        {
            vibrateOn = ObscuredPrefs.GetBool("vibrateOn", true);
            return vibrateOn;
        }
        set => ObscuredPrefs.SetBool("vibrateOn", value);
    }

    public void ChangeSetting(Setting s)
    {
        switch (s)
        {
            case Setting.SOUND:

                break;
            case Setting.MUSIC:

                break;
            case Setting.VIBRATE:

                break;
            default:
                break;
        }
    }

    public int CurrentGameplayMusicIndex
    {
        get
        {
            currentGameplayMusicIndex = PlayerPrefs.GetInt("currentGameplayMusicIndex", 0);
            return currentGameplayMusicIndex;
        }
        set
        {
            currentGameplayMusicIndex = value;
            PlayerPrefs.SetInt("currentGameplayMusicIndex", currentGameplayMusicIndex);
        }
    }


    public int CurrentMenuMusicIndex
    {
        get
        {
            currentMenuMusicIndex = PlayerPrefs.GetInt("currentMenuMusicIndex", 0);
            return currentMenuMusicIndex;
        }
        set
        {
            currentMenuMusicIndex = value;
            PlayerPrefs.SetInt("currentMenuMusicIndex", currentMenuMusicIndex);
        }
    }

}

/// <summary>
/// The start-of-game boosters; the names are part of their saved keys.
/// </summary>
public enum BoosterType
{
    DAMAGE, HEALTH, ARMOR, SPEED
}

public enum Setting
{
    SOUND, MUSIC, VIBRATE
}
