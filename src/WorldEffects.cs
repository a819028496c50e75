/*
 * Animates background scenery: Start launches one coroutine per group of objects, some switching
 * their objects on one by one at fixed intervals and then stopping, others looping forever at
 * random intervals, and OnDestroy stops them all.
 */
using UnityEngine;
using System.Collections;

public class WorldEffects : MonoBehaviour {

    public Transform whale;
    public Transform khoi;
    public GameObject[] glitters;
    public GameObject[] watersFall;
    public GameObject[] lightArea4;
    public GameObject[] nT4;
    public GameObject[] lightArea5;
    public GameObject[] birds;
	// Use this for initialization
	private void Start () {
        StartCoroutine(WhaleBlowWater());
        StartCoroutine(SetActiveGlitters());
        StartCoroutine(SetActiveWatersFall());
        StartCoroutine(SetActiveLight4());
        StartCoroutine(SetActiveNT4());
        StartCoroutine(SetActiveLight5());
        StartCoroutine(SetActiveBird());
	}

    IEnumerator WhaleBlowWater()
    {
        // Kept so the random flip below always starts from the original scale and never compounds.
        Vector3 originScale = whale.localScale;
        yield return new WaitForSeconds(1f);
        while (true)
        {
            // The integer Random.Range excludes its upper bound, so this is 0 or 1 and picks one
            // of two areas; in area 0, x lands between -137.8 and -18.8.
            int appearCase = Random.Range(0, 2);
            Vector3 pos;
            switch (appearCase)
            {
                case 0:
                    pos.x = -77.8f + Random.Range(-60, 60);
                    pos.y = -16.3f + Random.Range(-30, 30);
                    pos.z = whale.localPosition.z;
                    whale.localPosition = pos;
                    break;
                case 1:
                    pos.x = -564 + Random.Range(-50, 50);
                    pos.y = 111 + Random.Range(-20, 20);
                    pos.z = whale.localPosition.z;
                    whale.localPosition = pos;
                    break;
            }
            // Flips the whale horizontally half the time by negating the x scale.
            whale.localScale = new Vector3(originScale.x * (Random.Range(0, 2)==0?1:-1), originScale.y, originScale.z);
            whale.gameObject.SetActive(true);
            yield return new WaitForSeconds(Random.Range(2.5f, 4f));
            // Hidden and then, with no wait before the next pass, shown again in the same frame at
            // its new spot.
            whale.gameObject.SetActive(false);

        }
    }

    IEnumerator SetActiveGlitters()
    {
        // One-shot reveal, one glitter every 0.3 s; nothing here turns them off again.
        for (int i = 0; i < glitters.Length;i++ )
        {
            glitters[i].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }
    IEnumerator SetActiveWatersFall()
    {
        for (int i = 0; i < watersFall.Length; i++)
        {
            watersFall[i].SetActive(true);
            yield return new WaitForSeconds(0.6f);
        }
    }
    IEnumerator SetActiveLight4()
    {
        while (true)
        {
            // Needs at least one element: Random.Range(0, 0) returns 0, which indexes an empty
            // array out of range.
            lightArea4[Random.Range(0, lightArea4.Length)].SetActive(true);
            yield return new WaitForSeconds(Random.Range(0f, 1.5f));
        }
    }
    IEnumerator SetActiveNT4()
    {
        for (int i = 0; i < nT4.Length; i++)
        {
            nT4[i].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }
    IEnumerator SetActiveLight5()
    {
        for (int i = 0; i < lightArea5.Length; i++)
        {
            lightArea5[i].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }
    IEnumerator SetActiveBird()
    {
        while (true)
        {
            // Needs at least one bird, since with an empty array the outer loop would spin without
            // yielding.
            for (int i = 0; i < birds.Length; i++)
            {
                birds[i].SetActive(true);
                yield return new WaitForSeconds(Random.Range(1f, 2f));
            }
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
