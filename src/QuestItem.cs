/*
 * Draws one row of the quest list. RewardController.UpdateQuestView calls UpdateQuestStatus with
 * one quest's data, and the row takes its quest and reward icons from sprites held on that same
 * controller. The finished and gotReward flags choose which progress control is visible. The
 * reward button is hidden again by RewardController.GetReward when the player claims it.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour
{
    public RewardController rewardController;
	
    [Header("Button Progress")]
	public Button buttonGetReward;
	public GameObject buttonFinished;
    public GameObject buttonNotFinished;

    [Header("Quest")]
	public Text questContent;
	public Image questIcon;

    [Header("Reward")]
    public Text rewardValue;
    public Image rewardIcon;

    /// <summary>
    /// Quest or reward types with no matching case fall to default and keep whatever sprite the
    /// image already had.
    /// </summary>
    public void UpdateQuestStatus(QuestType questType, string content, RewardType type, int value, bool finished, bool gotReward)
    {
        switch (questType)
        {
            case QuestType.KILLCREEP:
                questIcon.sprite = rewardController.killCreep;
                break;

            case QuestType.KILLBOSS:
                questIcon.sprite = rewardController.killBoss;
                break;

            case QuestType.UPLEVEL:
                questIcon.sprite = rewardController.upLevel;
                break;

            case QuestType.USESPIN:
                questIcon.sprite = rewardController.useSpin;
                break;

            case QuestType.UPGRADEHERO:
                questIcon.sprite = rewardController.upgradeHero;
                break;

            case QuestType.LEARNSKILL:
                questIcon.sprite = rewardController.learnSkill;
                break;
            default:
                break;
        }

        questContent.text = content;
        rewardValue.text = value.ToString();

        //if quest has finished
        if (finished)
        {
            //if player has get the reward
            if (gotReward)
            {
                // A claimed reward hides the whole button object, not just its component.
                buttonGetReward.gameObject.SetActive(false);
            }
            else
            {
                // Finished but unclaimed: the reward button component is enabled and the
                // not-finished marker hidden, so the player can claim the reward.
                buttonGetReward.enabled = true;
                buttonNotFinished.SetActive(false);
            }
        }
        else
        {
            // Only the not-finished marker is switched on here; the reward button keeps whatever
            // state it already had.
            buttonNotFinished.SetActive(true);
        }

        switch (type)
        {
            case RewardType.GEM:
                rewardIcon.sprite = rewardController.gemSprite;
                break;

            case RewardType.COIN:
                rewardIcon.sprite = rewardController.coinSprite;
                break;

            case RewardType.EXP:
                rewardIcon.sprite = rewardController.expSprite;
                break;

            case RewardType.SWORD:
                rewardIcon.sprite = rewardController.swordSprite;
                break;

            default:
                break;
        }

        // Resizes the image to the chosen sprite's own pixel size, so reward icons of different
        // sizes are not stretched to one rect.
        rewardIcon.SetNativeSize();
    }
}
