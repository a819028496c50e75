/*
 * Drives one booster slot on the pre-game screen, using the damage, health, armor or speed record
 * in gameData chosen by boosterType. Each time the panel opens the slot is reset; a tap selects
 * the booster, taking it from owned stock when any is held and otherwise paying its gem price, and
 * a second tap or closing the panel undoes the choice and refunds gems if they were paid.
 * useOwnedOne remembers which of the two paid for the current choice, and OnStartGame only takes a
 * booster from stock when stock paid for it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StackGroup : MonoBehaviour {

	
    
	
	/// <summary>
	/// Holds the gem total and the four booster records this slot reads and changes.
	/// </summary>
	public GameData gameData;
	public HeroStaff heroStaff;

    public SoundManager soundManager;
    public Text totalGem;
    public GameObject popUpNotify;          // Not enough gold or gem notify
    
    /// <summary>
    /// Highlight shown while the booster is selected.
    /// </summary>
    public GameObject selectedImage;
    /// <summary>
    /// Gem price display, shown only when no stock is held.
    /// </summary>
    public GameObject priceCluster;
    public Text textOwnedStack;
    public Text powerUpTextInfo;

    /// <summary>
    /// Chooses which of the four booster records in gameData every method here reads and writes;
    /// set per instance in the inspector.
    /// </summary>
    [SerializeField]
    private BoosterType boosterType;
    /// <summary>
    /// True while the current selection came from owned stock rather than gems; it decides whether
    /// deselecting refunds gems and whether OnStartGame lowers OwnedNum.
    /// </summary>
    [SerializeField]
    private bool useOwnedOne;
    // Use this for initialization
    void OnEnable() {
        // The selection is cleared each time the panel is shown; InUse is set false here without
        // any refund, since refunds happen only when deselecting or in OnClosePanel.
        selectedImage.SetActive(false);
        // Cleared together with InUse so a flag left from an earlier opening cannot skip a refund
        // or trigger a stock decrement.
        useOwnedOne = false;
        switch (boosterType) {
            case BoosterType.DAMAGE:
                gameData.damageBoosterOnStart.InUse = false;
                // When stock is held, the count replaces the price, e.g. OwnedNum 2 shows "2";
                // otherwise the gem price cluster is shown.
                if (gameData.damageBoosterOnStart.OwnedNum > 0) {
                    priceCluster.SetActive(false);
                    textOwnedStack.gameObject.SetActive(true);
                    textOwnedStack.text = gameData.damageBoosterOnStart.OwnedNum.ToString();
                } else {
                    priceCluster.SetActive(true);
                    textOwnedStack.gameObject.SetActive(false);
                }
                break;
            // The health, armor and speed cases repeat the damage case against their own records.
            case BoosterType.HEALTH:
                gameData.healthBoosterOnStart.InUse = false;
                if (gameData.healthBoosterOnStart.OwnedNum > 0) {
                    priceCluster.SetActive(false);
                    textOwnedStack.gameObject.SetActive(true);
                    textOwnedStack.text = gameData.healthBoosterOnStart.OwnedNum.ToString();
                } else {
                    priceCluster.SetActive(true);
                    textOwnedStack.gameObject.SetActive(false);
                }
                break;
            case BoosterType.ARMOR:
                gameData.armorBoosterOnStart.InUse = false;
                if (gameData.armorBoosterOnStart.OwnedNum > 0) {
                    priceCluster.SetActive(false);
                    textOwnedStack.gameObject.SetActive(true);
                    textOwnedStack.text = gameData.armorBoosterOnStart.OwnedNum.ToString();
                } else {
                    priceCluster.SetActive(true);
                    textOwnedStack.gameObject.SetActive(false);
                }
                break;
            case BoosterType.SPEED:
                gameData.speedBoosterOnStart.InUse = false;
                if (gameData.speedBoosterOnStart.OwnedNum > 0) {
                    priceCluster.SetActive(false);
                    textOwnedStack.gameObject.SetActive(true);
                    textOwnedStack.text = gameData.speedBoosterOnStart.OwnedNum.ToString();
                } else {
                    priceCluster.SetActive(true);
                    textOwnedStack.gameObject.SetActive(false);
                }
                break;
            
        }
    }

    /// <summary>
    /// Toggles the slot's booster. With priceGem 30, TotalGem 100 and OwnedNum 0, the first tap
    /// leaves 70 gems and InUse true, and the second refunds back to 100. With OwnedNum 2 a tap
    /// selects without touching gems, and OwnedNum stays 2 until OnStartGame.
    /// </summary>
    public void GetPowerUpOnStart() {
        switch (boosterType) {
            case BoosterType.DAMAGE:
                // The info line is set even when the tap ends in the not-enough-gems popup.
                powerUpTextInfo.text = gameData.damageBoosterOnStart.boosterInfo;
                if (!gameData.damageBoosterOnStart.InUse) {
                    // Owned stock is used before gems, so gems are spent only when OwnedNum is 0
                    // or less.
                    if(gameData.damageBoosterOnStart.OwnedNum>0){
                        gameData.damageBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                        useOwnedOne = true;
                    }else if (gameData.TotalGem >= gameData.damageBoosterOnStart.priceGem) {
                        // Gems are taken at selection and given back on deselect, so the total on
                        // screen already reflects the pending choice.
                        gameData.TotalGem -= gameData.damageBoosterOnStart.priceGem;
                        gameData.damageBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                    } else {
                        popUpNotify.SetActive(true);
                        // Returns before the gem label update and the purchase sound, since
                        // nothing changed.
                        return;
                    }
                } else {
                    // Deselecting: a stock-paid choice only clears the flag, as OwnedNum was never
                    // lowered; a gem-paid one gets its priceGem back.
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.damageBoosterOnStart.priceGem;
                    }
                    // InUse and the highlight are cleared whichever way the choice was paid.
                    gameData.damageBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                }
                break;
            case BoosterType.HEALTH:
                // Same pattern as the damage case, for the health record.
                powerUpTextInfo.text = gameData.healthBoosterOnStart.boosterInfo;
                if (!gameData.healthBoosterOnStart.InUse) {
                    if (gameData.healthBoosterOnStart.OwnedNum > 0) {
                        gameData.healthBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                        useOwnedOne = true;
                    } else if (gameData.TotalGem >= gameData.healthBoosterOnStart.priceGem) {
                        gameData.TotalGem -= gameData.healthBoosterOnStart.priceGem;
                        gameData.healthBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                    } else {
                        popUpNotify.SetActive(true);
                        return;
                    }
                } else {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.healthBoosterOnStart.priceGem;
                    }
                    gameData.healthBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                }
                break;
            case BoosterType.ARMOR:
                // Same pattern, for the armor record.
                powerUpTextInfo.text = gameData.armorBoosterOnStart.boosterInfo;
                if (!gameData.armorBoosterOnStart.InUse) {
                    if (gameData.armorBoosterOnStart.OwnedNum > 0) {
                        gameData.armorBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                        useOwnedOne = true;
                    } else if (gameData.TotalGem >= gameData.armorBoosterOnStart.priceGem) {
                        gameData.TotalGem -= gameData.armorBoosterOnStart.priceGem;
                        gameData.armorBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                    } else {
                        popUpNotify.SetActive(true);
                        return;
                    }
                } else {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.armorBoosterOnStart.priceGem;
                    }
                    gameData.armorBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                }
                break;
            case BoosterType.SPEED:
                // Same pattern, for the speed record.
                powerUpTextInfo.text = gameData.speedBoosterOnStart.boosterInfo;
                if (!gameData.speedBoosterOnStart.InUse) {
                    if (gameData.speedBoosterOnStart.OwnedNum > 0) {
                        gameData.speedBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                        useOwnedOne = true;
                    } else if (gameData.TotalGem >= gameData.speedBoosterOnStart.priceGem) {
                        gameData.TotalGem -= gameData.speedBoosterOnStart.priceGem;
                        gameData.speedBoosterOnStart.InUse = true;
                        selectedImage.SetActive(true);
                    } else {
                        popUpNotify.SetActive(true);
                        return;
                    }
                } else {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.speedBoosterOnStart.priceGem;
                    }
                    gameData.speedBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                }
                break;
            
        }

        // Runs after any select or deselect so the label shows the spent or refunded gems.
        this.totalGem.text = gameData.TotalGem.ToString();
        
        // The sound plays on deselect as well as on select.
        soundManager.MakeMenuEffectSound(MenuSoundEffect.BUYPOWERUP);
    }

    /// <summary>
    /// Undoes an active selection as a deselect tap would, then redraws the gem label; with no
    /// active selection only the info text is reset.
    /// </summary>
    public void OnClosePanel() {
        powerUpTextInfo.text = "Get Power Up Above";
        switch (boosterType) {
            case BoosterType.DAMAGE:
                if (gameData.damageBoosterOnStart.InUse) {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.damageBoosterOnStart.priceGem;
                    }
                    gameData.damageBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                    // The label is redrawn only when something was undone.
                    totalGem.text = gameData.TotalGem.ToString();
                } 
                break;
            case BoosterType.HEALTH:
                if (gameData.healthBoosterOnStart.InUse) {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.healthBoosterOnStart.priceGem;
                    }
                    gameData.healthBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                    totalGem.text = gameData.TotalGem.ToString();
                } 
                break;
            case BoosterType.ARMOR:
                if (gameData.armorBoosterOnStart.InUse) {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.armorBoosterOnStart.priceGem;
                    }
                    gameData.armorBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                    totalGem.text = gameData.TotalGem.ToString();
                }
                break;
            case BoosterType.SPEED:
                if (gameData.speedBoosterOnStart.InUse) {
                    if (useOwnedOne) {
                        useOwnedOne = false;
                    } else {
                        gameData.TotalGem += gameData.speedBoosterOnStart.priceGem;
                    }
                    gameData.speedBoosterOnStart.InUse = false;
                    selectedImage.SetActive(false);
                    totalGem.text = gameData.TotalGem.ToString();
                }
                break; 
        }
        
        
    }

    /// <summary>
    /// Commits a stock-paid choice by lowering OwnedNum, e.g. 2 becomes 1; a gem-paid choice was
    /// already charged when selected, so it returns early.
    /// </summary>
    public void OnStartGame() {
        if (!useOwnedOne) {
            return;
        }
        // useOwnedOne is set only alongside InUse from stock and is cleared on every deselect, so
        // this runs only for a selection taken from stock.
        switch (boosterType) {
            case BoosterType.DAMAGE:
                gameData.damageBoosterOnStart.OwnedNum--;
                // The count label is updated at once so it matches OwnedNum.
                textOwnedStack.text = gameData.damageBoosterOnStart.OwnedNum.ToString();
                break;
            case BoosterType.HEALTH:
                gameData.healthBoosterOnStart.OwnedNum--;
                textOwnedStack.text = gameData.healthBoosterOnStart.OwnedNum.ToString();
                break;
            case BoosterType.ARMOR:
                gameData.armorBoosterOnStart.OwnedNum--;
                textOwnedStack.text = gameData.armorBoosterOnStart.OwnedNum.ToString();
                break;
            case BoosterType.SPEED:
                gameData.speedBoosterOnStart.OwnedNum--;
                textOwnedStack.text = gameData.speedBoosterOnStart.OwnedNum.ToString();
                break; 
        }
        
    }

}
