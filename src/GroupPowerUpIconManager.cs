/*
 * Lays out the active power-up icons in a row, in the order they were added, and starts the
 * cooldown sweep on each icon's ClockwiseEffect. AddIconIntoList and RemoveIconFromList edit the
 * ordered list and re-run the layout, so removing an icon closes the gap.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GroupPowerUpIconManager : MonoBehaviour
{
    public int spacing;
    [Header("Icon Objects")]
    public RectTransform rtDamageIcon;
    public RectTransform rtArmorIcon;
    public RectTransform rtSpeedIcon;
    public RectTransform rtCritIcon;
    [Header("Effect Timer")]
    public Image damageCover;
    public Image armorCover;
    public Image speedCover;
    public Image critCover;

    /// <summary>
    /// Fetched once in Awake from the icon objects, so each icon needs a ClockwiseEffect component.
    /// </summary>
    ClockwiseEffect clockWiseDamage;
    ClockwiseEffect clockWiseArmor;
    ClockwiseEffect clockWiseSpeed;
    ClockwiseEffect clockWiseCrit;

    List<RectTransform> listRectIcon = new List<RectTransform>();

    void Awake()
    {
        clockWiseDamage = rtDamageIcon.GetComponent<ClockwiseEffect>();
        clockWiseArmor = rtArmorIcon.GetComponent<ClockwiseEffect>();
        clockWiseSpeed = rtSpeedIcon.GetComponent<ClockwiseEffect>();
        clockWiseCrit = rtCritIcon.GetComponent<ClockwiseEffect>();
    }

    /// <summary>
    /// Bonus types other than damage, armor, speed and crit start no timer.
    /// </summary>
    public void ShowEffectTimer(Bonus type, int duration)
    {
        switch (type)
        {
            case Bonus.DAMAGE:
                clockWiseDamage.CoolDown(duration);
                break;
            case Bonus.ARMOR:
                clockWiseArmor.CoolDown(duration);
                break;
            case Bonus.SPEED:
                clockWiseSpeed.CoolDown(duration);
                break;
            case Bonus.CRIT:
                clockWiseCrit.CoolDown(duration);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adding a type already in the list puts it in twice; Remove drops only the first copy.
    /// </summary>
    public void AddIconIntoList(Bonus type)
    {
        switch (type)
        {
            case Bonus.DAMAGE:
                listRectIcon.Add(rtDamageIcon);
                break;
            case Bonus.ARMOR:
                listRectIcon.Add(rtArmorIcon);
                break;
            case Bonus.SPEED:
                listRectIcon.Add(rtSpeedIcon);
                break;
            case Bonus.CRIT:
                listRectIcon.Add(rtCritIcon);
                break;
            default:
                break;
        }
        StartCoroutine(SortIconPosition());
    }

    public void RemoveIconFromList(Bonus type)
    {
        switch (type)
        {
            case Bonus.DAMAGE:
                listRectIcon.Remove(rtDamageIcon);
                break;
            case Bonus.ARMOR:
                listRectIcon.Remove(rtArmorIcon);
                break;
            case Bonus.SPEED:
                listRectIcon.Remove(rtSpeedIcon);
                break;
            case Bonus.CRIT:
                listRectIcon.Remove(rtCritIcon);
                break;
            default:
                break;
        }
        StartCoroutine(SortIconPosition());
    }

    /// <summary>
    /// The first icon sits at x = spacing and each next one a further spacing along, so spacing 60
    /// gives 60, 120 and 180. One icon is placed per fixed update, and icons removed from the list
    /// keep their last position.
    /// </summary>
    IEnumerator SortIconPosition()
    {
        int anchorLeft = spacing;
        for (int i = 0; i < listRectIcon.Count; i++)
        {
            listRectIcon[i].anchoredPosition3D = new Vector3(anchorLeft, 0, 0);
            anchorLeft += spacing;
            yield return new WaitForFixedUpdate();
        }
    }
}
