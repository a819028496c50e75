/*
 * Flashes a Spine skeleton red on a hit by tweening its green and blue channels from 255 to
 * toColor and back.
 */
using UnityEngine;
using DG.Tweening;

public class ChangeColorOnHit : MonoBehaviour
{
	SkeletonAnimator animatorSpine;
	[Range (0.1f, 0.15f)]
	public	float	duration = 0.11f;
	[Range (0,255)]
	public	int	toColor = 80;
	void Awake ()
	{
		animatorSpine = GetComponent<SkeletonAnimator>();
	}

	public void ChangeColor() { 
        DOTween.To(()=> 255F, (x) => {
            animatorSpine.skeleton.SetColor(new Color32(255, (byte)x, (byte)x, 255));
            }, (float)toColor, duration); 
        // Delayed by duration, so the return to 255 starts as the first tween ends; a full flash
        // lasts twice duration.
        DOTween.To(()=> (float)toColor, (x) => {
            animatorSpine.skeleton.SetColor(new Color32(255, (byte)x, (byte)x, 255));
        }, 255F, duration).SetDelay(duration);
	}
}
