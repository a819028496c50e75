/*
 * Makes the effect rise at speedUp units per second while keeping the player's local x. Each
 * enable restarts it at local y 2.
 */
using UnityEngine;

public class FollowPlayerEffect : MonoBehaviour {

    public Transform transPlayer;
    Transform trans;

    public float speedUp = 2f;

    private void Awake()
    {
        trans = transform;
    }

    void Update()
    {
        trans.Translate(speedUp * Vector3.up * Time.deltaTime);
        trans.localPosition = new Vector3(transPlayer.localPosition.x , trans.localPosition.y , 0);
    }

    void OnEnable()
    {
        trans.localPosition = new Vector3(transPlayer.localPosition.x, 2, 0);
    }
}
