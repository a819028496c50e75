/*
 * Slides two UI bars, a main one and a trailing shape, to show health. Health maps linearly from
 * minRectX at zero to maxRectX at full. GetMaxHealthValue must run before EditHealthBar, because
 * it sets the units per health point.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class HealthBarController : MonoBehaviour
{
	public RectTransform rectHealthBar;
	
	public RectTransform rectShapeHealthBar;

	public float speed1;

	public float speed2;

	public int maxHealth;

	public int currentHealth;

	public float minRectX;

	public float maxRectX;

	public float widthTexture;

	public float fromRectX;

	public float toRectX;

	public float unitValue;

    Hashtable htHealthBar;
    Hashtable htShapeHealthBar;

    void Awake ()
	{
		widthTexture = GetComponent<UnityEngine.UI.Image>().sprite.bounds.size.x * 100;
		// The cast truncates before halving: a width of 301.7 becomes 301, and integer division
		// gives 150.
		maxRectX = (int)widthTexture/2;
	}

    public void GetMaxHealthValue (int value)
	{
		maxHealth = value;
		currentHealth = maxHealth;

		// For example, minRectX -150, maxRectX 150 and 300 health give 1 unit per point. A max
		// health of 0 makes unitValue infinite.
		unitValue = (maxRectX - minRectX)/maxHealth;
	}

	public void EditHealthBar (int value)
	{
		// On damage the main bar moves at once and the shape bar trails behind it; on healing the
		// order is reversed. Each bar moves on from where it is, and a new value ends the last one's slides.
		DOTween.Kill(this);
		// An unchanged value starts no tweens but still stops any that were running.
		if (value < currentHealth)
		{
			fromRectX = rectShapeHealthBar.anchoredPosition3D.x;
			// Using the example above, 120 health maps to -150 + 120 × 1 = -30.
			toRectX = minRectX + value * unitValue;

			DOTween.To(()=> rectHealthBar.anchoredPosition3D.x , ((x)=> rectHealthBar.anchoredPosition3D = new Vector3 (x,0,0)),toRectX, 1).SetTarget(this);

			// The trailing tween waits speed1 seconds and starts from the position captured in
			// fromRectX before any movement.
			DOTween.To(()=> fromRectX , ((x)=> rectShapeHealthBar.anchoredPosition3D = new Vector3 (x,0,0)),toRectX, 1).SetDelay(speed1).SetTarget(this);
		}

		else if (value > currentHealth)
		{
			fromRectX = rectHealthBar.anchoredPosition3D.x;
			toRectX = minRectX + value * unitValue;

			DOTween.To(()=> rectShapeHealthBar.anchoredPosition3D.x , ((x)=> rectShapeHealthBar.anchoredPosition3D = new Vector3 (x,0,0)),toRectX,1).SetTarget(this);

			DOTween.To(()=> fromRectX , ((x)=> rectHealthBar.anchoredPosition3D = new Vector3 (x,0,0)),toRectX,1).SetDelay(speed1).SetTarget(this);
		}

		// The new value is stored even when equal, so the next call compares against it.
		currentHealth = value;
	}	

	void SetRectHealthBar (float value)
	{
		rectHealthBar.anchoredPosition3D =  new Vector3 (value , 0 , 0);
	}

	void SetRectShapeHealthBar (float value)
	{
		rectShapeHealthBar.anchoredPosition3D =  new Vector3 (value , 0 , 0);
	}
}
