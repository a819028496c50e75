/*
 * Enables the environment effect for the selected level's six-level section.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentManager : MonoBehaviour {
    public GameData gameData;

    public GameObject[] environmentEffect;
    int currentEnvi;

    IEnumerator Start()
    {
        // Levels 1 to 6 give 0 and levels 7 to 12 give 1. Sections 0 and 2 start on or off at
        // random and then toggle every 15 to 29 seconds, endlessly. Other sections simply stay on.
        currentEnvi = (gameData.selectedLevel - 1) / 6;
        if (currentEnvi == 0 || currentEnvi == 2)
        {
            environmentEffect[currentEnvi].SetActive(Random.Range(0, 2f) <=1 ? true : false );
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(15, 30));
                environmentEffect[currentEnvi].SetActive(!environmentEffect[currentEnvi].activeSelf);
            }
        }
        else
        {
            environmentEffect[currentEnvi].SetActive(true);
        }
    }
}
