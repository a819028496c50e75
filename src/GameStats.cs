/*
 * Shows an FPS readout once per second from the last frame's deltaTime: 0.02 s shows FPS: 50.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameStats : MonoBehaviour {

    public Text fpsValue;

    IEnumerator Start()
    {
        while(true)
        {
            fpsValue.text = "FPS: " + ((int)(1 / Time.deltaTime)).ToString();
            yield return new WaitForSeconds(1);
        }
    }
}
