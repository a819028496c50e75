/*
 * Activates each object in thunders one after another, delay seconds apart, then waits two seconds
 * and repeats the whole pass. The playerDead flag set by PlayerDead is only checked between full
 * passes, and a new coroutine starts on each enable.
 */
using UnityEngine;
using System.Collections;

public class TutThunder : MonoBehaviour
{
    public float timeDelay;
    public GameObject[] thunders;
    private bool playerDead;

    void OnEnable()
    {
        StartCoroutine(InvokeThunder(timeDelay));
    }

    IEnumerator InvokeThunder(float delay)
    {
        while(!playerDead)
        {
            for(int i = 0; i < thunders.Length; i++)
            {
                thunders[i].SetActive(true);
                yield return new WaitForSeconds(delay);
            }
            yield return new WaitForSeconds(2f);
        }
    }
    public void PlayerDead()
    {
        playerDead = true;
    }
}
