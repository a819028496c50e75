/*
 * Places this effect at the hero's current position whenever it is enabled, and hides it again
 * when an animation event calls DisableOnCompleteEffect.
 */
using UnityEngine;

public class BoomCreep3 : MonoBehaviour {

    private void OnEnable() {
        transform.localPosition = HeroController.instance.transform.localPosition;
    }

    private void DisableOnCompleteEffect() {
        gameObject.SetActive(false);
    }
}
