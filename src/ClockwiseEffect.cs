/*
 * Shows a power-up's cooldown as a cover image filling from 0 to 1 over duration seconds, then
 * hides itself. The icon is added to GroupPowerUpIconManager when a cooldown starts from empty and
 * removed when the fill completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ClockwiseEffect : MonoBehaviour
{
	public Image iCover;

	public GroupPowerUpIconManager groupPowerUpIconManager;

	public Bonus icon;

	public void CoolDown (int duration)
	{
		gameObject.SetActive(true);

		// A nonzero fill means a cooldown is already running. Its tween is killed without
		// completing, so the icon stays listed and the fill restarts from 0.
		if (iCover.fillAmount != 0) {
			DOTween.Kill(iCover);
		} else {
			groupPowerUpIconManager.AddIconIntoList(icon);
		}

		// SetTarget(iCover) is what lets the DOTween.Kill above find this tween again.
		DOTween.To(()=> 0f , ((x) => iCover.fillAmount = x),1f,duration).SetTarget(iCover).OnComplete(OnCompleteCoverEffect);
	}

	void ShowCoverEffect (float value)
	{
		iCover.fillAmount = value;
	}

	void OnCompleteCoverEffect ()
	{
		gameObject.SetActive(false);
		iCover.fillAmount = 0;

		groupPowerUpIconManager.RemoveIconFromList(icon);
	}
}
