/*
 * Reports screen views and click events to Google Analytics through the AndroidGoogleAnalytics
 * singleton. On Start, the loaded scene's build index is matched against the Scene enum and that
 * screen's name is sent as a view. Each public method sends an "On Click" event whose category
 * names a screen and whose label the caller supplies.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    void Start()
    {
        // Application.loadedLevel is the current scene's build index, and each case casts a Scene
        // member to int. The match therefore relies on Scene's order following the build order:
        // Shop is 7, so "Shop" is sent only when build index 7 loads.
        switch(Application.loadedLevel)
        {
            case (int)Scene.StartScreen:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Home Screen");
                break;
            case (int)Scene.SelectMap:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Select Map");
                break;
            case (int)Scene.MainGame:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Gameplay");
                break;
            case (int)Scene.TalentSystem:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Skill System");
                break;
            case (int)Scene.UpgradeSuit:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Upgrade Suit");
                break;
            case (int)Scene.ScreenBonus:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Reward");
                break;
            case (int)Scene.Spin:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Lucky Wheel");
                break;
            case (int)Scene.Shop:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Shop");
                break;
            case (int)Scene.Introduction:
                SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Help");
                break;
            // Any build index outside 0 to 8 sends no view.
            default:
                break;
        }
    }

    /// <summary>
    /// Every Analytics*Screen method uses the action "On Click" and differs only in its category
    /// string. The label is passed through unchanged.
    /// </summary>
    public void AnalyticsHomeScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Home Screen", "On Click", label);
    }

    public void AnalyticsSelectMapScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Map", "On Click", label);
    }
    public void AnalyticsSpinScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Lucky Wheel", "On Click", label);
    }
    public void AnalyticsRewardScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Reward", "On Click", label);
    }
    public void AnalyticsSkillSystemScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Skill System", "On Click", label);
    }
    public void AnalyticsUpgradeScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Upgrade", "On Click", label);
    }
    public void AnalyticsGameplayScreen(string label)
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay", "On Click", label);
    }
}

/// <summary>
/// The scenes by their build index.
/// </summary>
public enum Scene
{
    /// <summary>
    /// Members take implicit values counting from 0 in this order, so reordering them changes which
    /// scene index each screen name is sent for.
    /// </summary>
    StartScreen, SelectMap, MainGame, TalentSystem, UpgradeSuit, ScreenBonus, Spin, Shop, Introduction
}
