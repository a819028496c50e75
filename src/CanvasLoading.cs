/*
 * Shows one random tip while loading, then forces a garbage collection, waits half a second and
 * starts loading scene index 2 asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class CanvasLoading : MonoBehaviour {
    public Text textTipsNTricks;
    public TipsAndTricks tipsAndTricksData;
    public float loadingTime;

    void Awake()
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // picked.
        textTipsNTricks.text = tipsAndTricksData.listTipsAndTricks[UnityEngine.Random.Range(0, tipsAndTricksData.listTipsAndTricks.Count)].tipContent;
    }
    IEnumerator Start()
    {
        GC.Collect();
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevelAsync(2);
    }
}
