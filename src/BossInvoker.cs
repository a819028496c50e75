/*
 * Starts a boss fight on levels 6, 12, 18, 24 and 30. On those levels, Start subscribes InvokeBoss
 * to the controller's new-wave event; on any other level it removes this component. Each new-wave
 * event increments a counter. When the counter equals that level's configured wave, the
 * controller's InvokeBoss coroutine is started with the boss type and delay.
 */
using UnityEngine;

public class BossInvoker : MonoBehaviour {

    /// <summary>
    /// Counts the new-wave events received, starting from whatever value the field holds.
    /// </summary>
    public int currentWave;

    void Start()
    {
        switch (GameController.instance.gameData.selectedLevel)
        {
            case 6:
            case 12:
            case 18:
            case 24:
            case 30:
                GameController.instance.invokeNewWaveEvent.AddListener(InvokeBoss);
                break;
            default:
                // Destroy(this) removes only this component, not the GameObject.
                Destroy(this);
                break;
        }
    }

    void InvokeBoss()
    {
        // The counter is incremented before the comparison, so an invokeAtWave of 1 matches the
        // first new-wave event.
        currentWave++;

        switch (GameController.instance.gameData.selectedLevel)
        {
            // Level 6k reads bossInvokeInfo[k-1]; for example, level 18 reads entry 2. The array
            // therefore needs five entries.
            case 6:
                // The coroutine runs on this MonoBehaviour, so it stops if this object is disabled
                // or destroyed.
                if (currentWave == GameController.instance.waveData.bossInvokeInfo[0].invokeAtWave)
                    StartCoroutine(GameController.instance.InvokeBoss(GameController.instance.waveData.bossInvokeInfo[0].type, GameController.instance.waveData.bossInvokeInfo[0].delay));
                break;
            case 12:
                if (currentWave == GameController.instance.waveData.bossInvokeInfo[1].invokeAtWave)
                    StartCoroutine(GameController.instance.InvokeBoss(GameController.instance.waveData.bossInvokeInfo[1].type, GameController.instance.waveData.bossInvokeInfo[1].delay));
                break;
            case 18:
                if (currentWave == GameController.instance.waveData.bossInvokeInfo[2].invokeAtWave)
                    StartCoroutine(GameController.instance.InvokeBoss(GameController.instance.waveData.bossInvokeInfo[2].type, GameController.instance.waveData.bossInvokeInfo[2].delay));
                break;
            case 24:
                if (currentWave == GameController.instance.waveData.bossInvokeInfo[3].invokeAtWave)
                    StartCoroutine(GameController.instance.InvokeBoss(GameController.instance.waveData.bossInvokeInfo[3].type, GameController.instance.waveData.bossInvokeInfo[3].delay));
                break;
            case 30:
                if (currentWave == GameController.instance.waveData.bossInvokeInfo[4].invokeAtWave)
                    StartCoroutine(GameController.instance.InvokeBoss(GameController.instance.waveData.bossInvokeInfo[4].type, GameController.instance.waveData.bossInvokeInfo[4].delay));
                break;
        }
    }
}
