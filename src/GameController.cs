/*
 * Runs one level: Awake picks the selected level's waves, and 4 seconds after Start, GenerateWave
 * spawns each unit of the current wave from per-type object pools. Enemy deaths come back through
 * the EnemyCount setter, which counts kills and then starts the next wave, replays the last wave
 * in endless levels, or ends the level once the last wave is cleared and the boss bar is empty.
 * Ending sets GameOver and fires slowMotionEvent; DoneSlowMotion then shows the win or lose screen
 * based on the hero's health. Coin and exp pickups are tallied from the static bonus event and, on
 * a win, animated into the results with the clear bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameController : MonoBehaviour
{
    public GameData gameData;
    public QuestData questData;
    public WaveManager waveData;
    public LevelData levelData;
    public SoundManager soundManager;
    private Level currentLevel;
    private Wave currentWave;

    /// <summary>
    /// Set in Awake; SendPlayTime reports the time from here to destruction as the level's play
    /// time.
    /// </summary>
    DateTime startMoment;

    public GameObject[] enemy;
    public GameObject[] listBoss;
    [Header("Enemies Left In Current Wave")]
    public int enemyCount;
    [Header("Level cua con quai tiep theo duoc sinh ra")]
    public static int theNextEnemyLevel;
    [Header("Total Waves In This Level")]
    public int waveCount;
    bool gameOver;
    /// <summary>
    /// Single scene-wide instance, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static GameController instance;
    /// <summary>
    /// Raised with false when InvokeBoss spawns the boss and with true by StartCombat.
    /// </summary>
    public delegate void BossAppear(bool startCombat);
    public event BossAppear bossAppearEvent;
    [Header("Text Effect")]
    public List<TextDamagedEffect> textNormalHitEffect;
    public List<TextDamagedEffect> textCritHitEffect;
    public List<TextDamagedEffect> textGetCoinEffect;
    [Header("UI Info about Enemies")]
    public GameObject bossHealthFrame;
    /// <summary>
    /// Divisor in UpdateBossHealthBar, so it has to hold the boss's full health before the first
    /// update.
    /// </summary>
    public int bossMaxHealth;
    public Image bossHealthBar;
    public Image imageBossHead;
    public Image bossWarnImage;
    public Sprite[] spriteBossHead;
    public Text bossName;
    public Text textCreepCounter;
    /// <summary>
    /// Shown as creepKilled/totalCreep; totalCreep is summed once in Start, creepKilled grows with
    /// each kill and boss kill.
    /// </summary>
    int creepKilled;
    int totalCreep;
    [Header("UI Win")]
    public Image expBarWin;
    public Text textCoinEarnedWin;
    public Text textExpEarnedWin;
    public Text textExpBarWin;
    public Text textLevelWin;
    /// <summary>
    /// Bonus coin and exp textbox follow wining
    /// </summary>
    public Text textCoinBonus;
    public Text textExpBonus;
    public GameObject imageLevelUp;
    [Header("UI Lose")]
    public Image expBarLose;
    public Text textCoinEarnedLose;
    public Text textExpEarnedLose;
    public Text textExpBarLose;
    public Text textLevelLose;
    public GameObject loadingScreen;

    [HideInInspector]
    public int coinEarned;
    [HideInInspector]
    public int expEarned;
    /// <summary>
    /// Last value passed to ShowExpEarnedWinTextEffect, so exp can be granted as the difference
    /// between successive updates.
    /// </summary>
    int lastExpValue;

    public UnityEvent slowMotionEvent = new UnityEvent();
    [SerializeField]
    private UnityEvent pauseEvent = new UnityEvent();
    [SerializeField]
    private UnityEvent winEvent = new UnityEvent();
    [SerializeField]
    private UnityEvent loseEvent = new UnityEvent();
    public UnityEvent invokeNewWaveEvent = new UnityEvent();
    [Header("List Reusable Objects")]
    public List<GameObject> listEnemyType0 = new List<GameObject>();
    public List<GameObject> listEnemyType1 = new List<GameObject>();
    public List<GameObject> listEnemyType2 = new List<GameObject>();
    public List<GameObject> listEnemyType3 = new List<GameObject>();
    public List<GameObject> listEnemyType4 = new List<GameObject>();
    [Header("Items Drop Rate")]
    public List<ItemRate> listItems = new List<ItemRate>();
    void Awake()
    {
        instance = this;

        startMoment = System.DateTime.Now;

        // selectedLevel is 1-based, so level 3 reads waveLevel[2]. The level's first wave becomes
        // current here.
        currentLevel = waveData.waveLevel[gameData.selectedLevel - 1];
        waveCount = currentLevel.listWaves.Count;
        currentWave = currentLevel.listWaves[0];

        // Subscribed to a static event, so OnDestroy must remove it or the event keeps a reference
        // to this destroyed controller and keeps calling it.
        EnemyHealth.creepDie += GenerateItems;
    }

    IEnumerator Start()
    {
        BonusSomething.bonus += ListenToBonusHero;
        // The total is the sum of units in every wave; waves of 5, 5 and 8 units give 18.
        for (int i = 0; i < currentLevel.listWaves.Count; i++)
        {
            totalCreep += currentLevel.listWaves[i].listUnits.Count;
        }
        // Every sixth level (6, 12, 18 and so on) counts one extra kill, matching the creepKilled
        // increment in BossKilled.
        if ((gameData.selectedLevel % 6) == 0)
        {
            totalCreep += 1;
        }
        textCreepCounter.text = creepKilled + "/" + totalCreep;

        yield return new WaitForSeconds(4f);

        StartCoroutine(GenerateWave());
    }

    /// <summary>
    /// Spawns the current wave's units in order, waiting each unit's delay before it; delays add
    /// up, so delays 1, 2 and 0.5 put units at 1, 3 and 3.5 seconds into the wave, plus any
    /// pool-scan waits.
    /// </summary>
    IEnumerator GenerateWave()
    {
        invokeNewWaveEvent.Invoke();
        // The loop uses a copy of the count because deaths during the wave lower enemyCount
        // through the EnemyCount setter.
        enemyCount = currentWave.listUnits.Count;
        int enemyCountCache = enemyCount;
        for (int i = 0; i < enemyCountCache; i++)
        {
            yield return new WaitForSeconds(currentWave.listUnits[i].delay);
            // Set before activation so the enemy coming alive picks up this unit's level.
            theNextEnemyLevel = currentWave.listUnits[i].level;
            bool hasActive = false;
            switch (currentWave.listUnits[i].enemyID)
            {
                // Each case scans its pool for the first inactive enemy and reactivates it; every
                // active entry passed over costs one fixed-update wait, so a busy pool delays the
                // spawn. If none is free, a new copy of the prefab is created and its AIController
                // object is added to the pool; if that lookup throws, the copy exists but is left
                // out of the pool.
                case 0:
                    for (int j = 0; j < listEnemyType0.Count; j++)
                    {
                        if (!listEnemyType0[j].activeSelf)
                        {
                            listEnemyType0[j].SetActive(true);
                            hasActive = true;
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    if (!hasActive)
                    {
                        GameObject newObject = Instantiate(enemy[0]);
                        try
                        {
                            listEnemyType0.Add(newObject.GetComponentInChildren<AIController>().gameObject);
                        }
                        catch { }
                    }
                    break;
                case 1:
                    for (int j = 0; j < listEnemyType1.Count; j++)
                    {
                        if (!listEnemyType1[j].activeSelf)
                        {
                            listEnemyType1[j].SetActive(true);
                            hasActive = true;
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    if (!hasActive)
                    {
                        GameObject newObject = Instantiate(enemy[1]);
                        try
                        {
                            listEnemyType1.Add(newObject.GetComponentInChildren<AIController>().gameObject);
                        }
                        catch { }
                    }
                    break;
                case 2:
                    for (int j = 0; j < listEnemyType2.Count; j++)
                    {
                        if (!listEnemyType2[j].activeSelf)
                        {
                            listEnemyType2[j].SetActive(true);
                            hasActive = true;
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    if (!hasActive)
                    {
                        GameObject newObject = Instantiate(enemy[2]);
                        try
                        {
                            listEnemyType2.Add(newObject.GetComponentInChildren<AIController>().gameObject);
                        }
                        catch { }
                    }
                    break;
                case 3:
                    for (int j = 0; j < listEnemyType3.Count; j++)
                    {
                        if (!listEnemyType3[j].activeSelf)
                        {
                            listEnemyType3[j].SetActive(true);
                            hasActive = true;
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    if (!hasActive)
                    {
                        GameObject newObject = Instantiate(enemy[3]);
                        try
                        {
                            listEnemyType3.Add(newObject.GetComponentInChildren<AIController>().gameObject);
                        }
                        catch { }
                    }
                    break;
                case 4:
                    for (int j = 0; j < listEnemyType4.Count; j++)
                    {
                        if (!listEnemyType4[j].activeSelf)
                        {
                            listEnemyType4[j].SetActive(true);
                            hasActive = true;
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    if (!hasActive)
                    {
                        GameObject newObject = Instantiate(enemy[4]);
                        try
                        {
                            listEnemyType4.Add(newObject.GetComponentInChildren<AIController>().gameObject);
                        }
                        catch { }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Flashes the warning image five times (0.5 s on, 0.5 s off, 5 s in all) with the warning
    /// sound, then sets the boss portrait from spriteBossHead[type], spawns listBoss[type] and
    /// raises bossAppearEvent(false); type indexes both arrays, so they must line up.
    /// </summary>
    public IEnumerator InvokeBoss(int type, int delay)
    {
        soundManager.MakeBossWarningSound();
        for (int i = 0; i < 5; i++)
        {
            bossWarnImage.enabled = true;
            yield return new WaitForSeconds(.5f);
            bossWarnImage.enabled = false;
            yield return new WaitForSeconds(.5f);
        }
        imageBossHead.sprite = spriteBossHead[type];
        imageBossHead.SetNativeSize();
        Instantiate(listBoss[type]);
        if (bossAppearEvent != null)
        {
            bossAppearEvent(false);
        }
    }

    /// <summary>
    /// Signals subscribers with true, after InvokeBoss signalled false on spawn.
    /// </summary>
    public void StartCombat()
    {
        bossAppearEvent(true);
    }

    /// <summary>
    /// Every assignment counts one kill and refreshes the counter, whatever the value. At zero: on
    /// the last wave of a non-endless level the level ends only if the boss bar is already empty;
    /// in an endless level the last wave is replayed; otherwise the next wave in listWaves becomes
    /// current and is spawned. With waves A, B, C, clearing B moves to C, and clearing C ends the
    /// level or replays C.
    /// </summary>
    public int EnemyCount
    {
        get { return enemyCount; }
        set
        {
            enemyCount = value;
            creepKilled += 1;
            textCreepCounter.text = creepKilled + "/" + totalCreep;
            if (enemyCount == 0)
            {
                // The last wave is recognised by reference against listWaves[waveCount - 1].
                if (currentWave == currentLevel.listWaves[waveCount - 1])
                {
                    if (!currentLevel.endless)
                    {
                        // With the boss still alive the level stays open; BossKilled ends it
                        // instead once enemyCount is also 0.
                        if (bossHealthBar.fillAmount == 0)
                        {
                            slowMotionEvent.Invoke();
                            // Setting GameOver stops all coroutines on this object, including any
                            // wave still spawning.
                            GameOver = true;
                            soundManager.MakeCreepDieSound(true);
                        }
                    }
                    else
                    {
                        StartCoroutine(GenerateWave());
                    }
                }
                else
                {
                    currentWave = currentLevel.listWaves[currentLevel.listWaves.IndexOf(currentWave) + 1];
                    StartCoroutine(GenerateWave());
                }
            }
        }
    }

    /// <summary>
    /// Ends the level when the boss falls after the last wave is already cleared, counts the boss
    /// as one kill, marks the quest tied to bossID (1 to 5 map to quests 5, 7, 12, 15 and 21),
    /// resets the static spawn level and drops three copies of the first listItems entry.
    /// </summary>
    public void BossKilled(int bossID, float posX)
    {
        if ((enemyCount == 0) && (currentWave == currentLevel.listWaves[waveCount - 1]) && !(currentLevel.endless))
        {
            slowMotionEvent.Invoke();
            GameOver = true;
        }
        creepKilled += 1;
        textCreepCounter.text = creepKilled + "/" + totalCreep;

        switch (bossID)
        {
            case 1:
                if (!questData.listQuest[5].Finished)
                {
                    questData.listQuest[5].Finished = true;
                }
                break;
            case 2:
                if (!questData.listQuest[7].Finished)
                {
                    questData.listQuest[7].Finished = true;
                }
                break;
            case 3:
                if (!questData.listQuest[12].Finished)
                {
                    questData.listQuest[12].Finished = true;
                }
                break;
            case 4:
                if (!questData.listQuest[15].Finished)
                {
                    questData.listQuest[15].Finished = true;
                }
                break;
            case 5:
                if (!questData.listQuest[21].Finished)
                {
                    questData.listQuest[21].Finished = true;
                }
                break;
            default:
                break;
        }

        #region Static
        theNextEnemyLevel = 0;
        #endregion

        for (int i = 0; i < 3; i++)
        {
            // Items land 2 units apart centred on the boss: posX 4 gives x = 2, 4 and 6 at height
            // -0.9. Unlike GenerateItems, these positions are not clamped.
            Instantiate(listItems[0].itemType, new Vector3(posX - 2 + i * 2, -0.9f, 0), Quaternion.identity);
        }

        soundManager.MakeBossDieSound(bossID);
    }

    public Level CurrentLevel
    {
        get { return currentLevel; }
    }

    public Wave CurrentWave
    {
        get { return currentWave; }
    }

    public int WaveCount
    {
        get { return waveCount; }
    }

    /// <summary>
    /// Any assignment, true or false, stops every coroutine started on this MonoBehaviour, such as
    /// wave spawning, the boss warning and text-effect scans run here.
    /// </summary>
    public bool GameOver
    {
        get { return gameOver; }
        set
        {
            gameOver = value;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Chooses the result by hero health at the moment it is called: alive shows the win screen
    /// with the bonus preview, otherwise the lose screen with the current exp bar.
    /// </summary>
    public void DoneSlowMotion()
    {
        if (HeroController.instance.playerHealth.CurrentHealth > 0)
        {
            winEvent.Invoke();
            ShowPreBonusResult();
            soundManager.MakeGameplayEffectSound(GameplaySoundEffect.WIN);
        }
        else
        {
            loseEvent.Invoke();
            expBarLose.fillAmount = HeroController.instance.playerExpBar.fillAmount;
            soundManager.MakeGameplayEffectSound(GameplaySoundEffect.LOSE);
        }
    }

    /// <summary>
    /// Uses the first inactive text object in the normal or crit pool and shows the value negated,
    /// so damage 35 shows as -35. Each active entry skipped costs one fixed-update wait; if every
    /// entry is active, nothing is shown.
    /// </summary>
    public IEnumerator ShowTextDamagedEffect(float xPos, float yPos, bool crit, int value)
    {
        if (!crit)
        {
            for (int i = 0; i < textNormalHitEffect.Count; i++)
            {
                if (!textNormalHitEffect[i].gameObject.activeSelf)
                {
                    textNormalHitEffect[i].ShowTextHitEffect(xPos, yPos, -value);
                    break;
                }
                else
                    yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            for (int i = 0; i < textCritHitEffect.Count; i++)
            {
                if (!textCritHitEffect[i].gameObject.activeSelf)
                {
                    textCritHitEffect[i].ShowTextHitEffect(xPos, yPos, -value);
                    break;
                }
                else
                    yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Same pool lookup for coin text but without waiting between entries; the value is shown as
    /// given, and nothing appears if all are busy.
    /// </summary>
    public void ShowTextGetCoinEffect(float xPos, float yPos, int value)
    {
        for (int i = 0; i < textGetCoinEffect.Count; i++)
        {
            if (!textGetCoinEffect[i].gameObject.activeSelf)
            {
                textGetCoinEffect[i].ShowTextCoinEffect(xPos, yPos, value);
                break;
            }
        }
    }

    /// <summary>
    /// Forces a garbage collection while the game stops; timeScale 0 freezes time-scaled waits and
    /// deltaTime-based motion until ResumeGame sets it back to 1.
    /// </summary>
    public void PauseGame()
    {
        System.GC.Collect();
        Time.timeScale = 0;
    }

    /// <summary>
    /// Unity calls this when the app goes to or returns from the background; it pauses only on
    /// leaving, and not once the game is over.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && !gameOver)
        {
            PauseGame();
            pauseEvent.Invoke();
        }
    }

    public void InvokePauseEvent()
    {
        PauseGame();
        pauseEvent.Invoke();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Shows the loading screen, then loads build scene 1 asynchronously; the operation handle is
    /// not used.
    /// </summary>
    public void MainMenu()
    {
        loadingScreen.SetActive(true);
        AsyncOperation ao = Application.LoadLevelAsync(1);
    }

    /// <summary>
    /// Reloads the current scene by build index, which recreates this controller and restarts the
    /// level.
    /// </summary>
    public void ReplayLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Fill is current over max health, so 250 of 1000 gives 0.25; a value of 0 is what lets
    /// EnemyCount end the level.
    /// </summary>
    public void UpdateBossHealthBar(int currentHealth)
    {
        bossHealthBar.fillAmount = (float)currentHealth / (float)bossMaxHealth;
    }

    /// <summary>
    /// Fills the win screen with the hero's level and exp and this run's coin and exp, and previews
    /// the clear bonus. A level already won ("WonLevel" + level in ObscuredPrefs) shows the bonus
    /// times levelData.factor, truncated to int, so 100 × 0.3 gives 30; a first win shows the full
    /// bonus. ShowResultOnWin repeats this choice to grant it, so the two must stay in step.
    /// </summary>
    public void ShowPreBonusResult()
    {
        textLevelWin.text = "Lv. " + HeroController.instance.textLevel.text;
        textExpBarWin.text = HeroController.instance.CurrentExp + "/" + HeroController.instance.heroStaff.LevelExp;
        expBarWin.fillAmount = HeroController.instance.playerExpBar.fillAmount;
        textExpEarnedWin.text = expEarned.ToString();
        textCoinEarnedWin.text = coinEarned.ToString();
        if (ObscuredPrefs.GetBool("WonLevel" + gameData.selectedLevel))
        {
            textCoinBonus.text = "+" + ((int)(levelData.listLevelData[gameData.selectedLevel - 1].bonusCoinOnFirstClear * levelData.factor)).ToString();
            textExpBonus.text = "+" + ((int)(levelData.listLevelData[gameData.selectedLevel - 1].bonusExpOnFirstClear * levelData.factor)).ToString();
        }
        else
        {
            textCoinBonus.text = "+" + levelData.listLevelData[gameData.selectedLevel - 1].bonusCoinOnFirstClear;
            textExpBonus.text = "+" + levelData.listLevelData[gameData.selectedLevel - 1].bonusExpOnFirstClear;
        }
    }

    /// <summary>
    /// Grants the clear bonus chosen the same way as in ShowPreBonusResult; the prefs check runs
    /// before gameData.ClearMap, so it reads the prefs as they were before that call.
    /// </summary>
    public void ShowResultOnWin()
    {
        int additionalCoin;
        int additionalExp;
        if (ObscuredPrefs.GetBool("WonLevel" + gameData.selectedLevel))
        {
            additionalCoin = (int)(levelData.listLevelData[gameData.selectedLevel - 1].bonusCoinOnFirstClear * levelData.factor);
            additionalExp = (int)(levelData.listLevelData[gameData.selectedLevel - 1].bonusExpOnFirstClear * levelData.factor);
        }
        else
        {
            additionalCoin = levelData.listLevelData[gameData.selectedLevel - 1].bonusCoinOnFirstClear;
            additionalExp = levelData.listLevelData[gameData.selectedLevel - 1].bonusExpOnFirstClear;
        }
        gameData.ClearMap();

        // iTween counts the coin text from coinEarned up to coinEarned plus the bonus over 1 s
        // after a 0.5 s delay, calling ShowCoinEarnedWinTextEffect by name on each step; the bonus
        // itself is added to TotalCoin at once.
        Hashtable hCoin = iTween.Hash("from", coinEarned, "to", additionalCoin + coinEarned, "time", 1, "onupdate", "ShowCoinEarnedWinTextEffect", "delay", 0.5f);
        iTween.ValueTo(gameObject, hCoin);
        gameData.TotalCoin += additionalCoin;
        // Exp is granted gradually: lastExpValue starts at expEarned, so the first update passes
        // only the increase since the start.
        lastExpValue = expEarned;
        Hashtable _hExp = iTween.Hash("from", expEarned, "to", additionalExp + expEarned, "time", 1, "onupdate", "ShowExpEarnedWinTextEffect", "delay", 0.5f);
        iTween.ValueTo(gameObject, _hExp);
    }

    void ShowCoinEarnedWinTextEffect(int value)
    {
        textCoinEarnedWin.text = value.ToString();
    }

    /// <summary>
    /// Passes the change since the previous update to BonusExp, so the steps sum to the bonus:
    /// expEarned 50 and a bonus of 20 with updates 53, 60 and 70 grant 3, 7 and 10. The bar text is
    /// written before BonusExp, so it shows the exp from before this step.
    /// </summary>
    void ShowExpEarnedWinTextEffect(int value)
    {
        textExpEarnedWin.text = value.ToString();
        textExpBarWin.text = HeroController.instance.CurrentExp + "/" + HeroController.instance.heroStaff.LevelExp;
        HeroController.instance.BonusExp(value - lastExpValue);
        expBarWin.fillAmount = HeroController.instance.playerExpBar.fillAmount;
        lastExpValue = value;
    }

    /// <summary>
    /// Fills the lose screen with this run's totals and the hero's current exp and level; no bonus
    /// is given on a loss.
    /// </summary>
    public void ShowResultOnLose()
    {
        textCoinEarnedLose.text = coinEarned.ToString();
        textExpEarnedLose.text = expEarned.ToString();
        expBarLose.fillAmount = HeroController.instance.playerExpBar.fillAmount;
        textExpBarLose.text = HeroController.instance.CurrentExp + "/" + HeroController.instance.heroStaff.LevelExp;
        textLevelLose.text = "Lv. " + HeroController.instance.textLevel.text;
    }

    void ShowCoinEarnedLoseTextEffect(int value)
    {
        textCoinEarnedLose.text = "+ " + value.ToString();
    }

    void ShowExpEarnedLoseTextEffect(int value)
    {
        textExpEarnedLose.text = "+ " + value.ToString();
    }

    /// <summary>
    /// Handler for the static bonus event: adds pickup amounts to coinEarned or expEarned; other
    /// bonus types are ignored here.
    /// </summary>
    void ListenToBonusHero(Bonus obj, int bonusValue, int durationTime)
    {
        switch (obj)
        {
            case Bonus.COIN:
                coinEarned += bonusValue;
                break;
            case Bonus.EXP:
                expEarned += bonusValue;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// timeScale is global, so it is reset to 1 in case the scene is left while paused or slowed.
    /// Both static events are unsubscribed before powers are reset and play time is sent.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        Time.timeScale = 1;
        BonusSomething.bonus -= ListenToBonusHero;
        EnemyHealth.creepDie -= GenerateItems;
        gameData.ResetPowerOnStart();
        SendPlayTime();
    }

    /// <summary>
    /// Called for each dying creep: counts the kill for quests, then rolls 1 to 100 (Random.Range
    /// excludes the int max) against the creep's dropRate. On a hit, a second roll picks the item
    /// by running sums of listItems dropRate: rates 50, 30, 20 and a roll of 65 pass 50, stop at 80
    /// and drop item 1. Rolls above the sum of all rates drop nothing.
    /// </summary>
    void GenerateItems(float localPosX, int dropRate)
    {
        questData.CreepKilledNumber += 1;
        int probability = UnityEngine.Random.Range(1, 101);

        if (probability <= dropRate)//Nếu lăn trúng tỉ lệ rơi ra item
        {
            int expProb = 0;
            int prob = UnityEngine.Random.Range(1, 101);//Lăn xác xuất rơi ra loại item nào
            for (int i = 0; i < listItems.Count; i++)
            {
                expProb += listItems[i].dropRate;
                if (prob <= expProb)
                {
                    // Keeps the drop within x -9.3 to 9.3.
                    if (localPosX < -9.3f)
                    {
                        localPosX = -9.3f;
                    }
                    else if (localPosX > 9.3f)
                    {
                        localPosX = 9.3f;
                    }
                    Instantiate(listItems[i].itemType, new Vector3(localPosX, -0.9f, 0), Quaternion.identity);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reports the time since Awake in milliseconds as a Google Analytics timing for "Level N";
    /// exceptions from the call are swallowed so they do not escape OnDestroy.
    /// </summary>
    void SendPlayTime()
    {
        System.TimeSpan span = System.DateTime.Now.Subtract(startMoment);
        try
        {
            SA_Singleton<AndroidGoogleAnalytics>.Instance.SendTiming("Level " + gameData.selectedLevel, (long)span.TotalMilliseconds, "Gameplay", "PlayTime");
        }
        catch { }
    }
}

/// <summary>
/// An item a dead enemy may drop, with its drop rate in percent.
/// </summary>
[Serializable]
public class ItemRate
{
    public GameObject itemType;
    /// <summary>
    /// Also a weight in GenerateItems' cumulative roll, so rates across listItems are compared in
    /// list order against a 1 to 100 roll.
    /// </summary>
    public int dropRate;
}
