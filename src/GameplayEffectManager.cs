/*
 * Exposes a scene-wide instance that shakes the main camera and, when the setting allows, vibrates
 * the device. It also flips the sound, music and vibration settings from pause-menu buttons,
 * greying each icon whose setting is off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameplayEffectManager : MonoBehaviour
{
    public GameSetting gameSetting;
    public static GameplayEffectManager instance;
    ShakeObject shakeCam;
    [Header("UI Pause")]
    public Image soundIcon;
    public Image musicIcon;
    public Image vibrateIcon;
    static Dictionary<string, int> acc;

    void Awake()
    {
        instance = this;
        // Icon refresh failures are swallowed so shakeCam is still looked up.
        try
        {
            SetButtonSettingState();
        }
        catch { }
        shakeCam = Camera.main.GetComponent<ShakeObject>();
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void Vibrate()
    {
        if (gameSetting.VibrateOn)
        {
            Handheld.Vibrate();
        }
        // The shake runs even with vibration off.
        StartCoroutine(shakeCam.Shake());
    }

    /// <summary>
    /// s is "S", "M" or "V"; any other string changes nothing but still refreshes the icons.
    /// </summary>
    public void ChangeSetting(string s)
    {
        switch (s)
        {
            case "S":
                gameSetting.SoundOn = !gameSetting.SoundOn;
                break;
            case "M":
                gameSetting.MusicOn = !gameSetting.MusicOn;
                break;
            case "V":
                gameSetting.VibrateOn = !gameSetting.VibrateOn;
                break;
        }
        SetButtonSettingState();
    }

    public void SetButtonSettingState()
    {
        if (gameSetting.SoundOn)
        {
            soundIcon.color = Color.white;
        }
        else
        {
            soundIcon.color = Color.gray;
        }
        if (gameSetting.MusicOn)
        {
            musicIcon.color = Color.white;
        }
        else
        {
            musicIcon.color = Color.gray;
        }
        if (gameSetting.VibrateOn)
        {
            vibrateIcon.color = Color.white;
        }
        else
        {
            vibrateIcon.color = Color.gray;
        }
    }
}
