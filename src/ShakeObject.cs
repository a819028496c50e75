using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the object with iTween on enable or on demand, optionally looping.
/// </summary>
public class ShakeObject : MonoBehaviour
{
	public	ShakeType	shakeType;
	public	Vector3	amountPosition;
	public	Vector3	amountRotaion;
	public	float	duration;
	public	bool	loop;
	public	bool	shakeOnEnable;

	void OnEnable ()
	{
		if (shakeOnEnable) {
			StartCoroutine ("Shake");
		}
	}

	public IEnumerator Shake ()
	{
		// Runs at least once; with loop set it repeats every duration until stopped.
		do {
			switch (shakeType) {
			case ShakeType.ROTATION:
				iTween.ShakeRotation (gameObject, amountRotaion, duration);
				break;
			case ShakeType.POSITION:
				iTween.ShakePosition (gameObject, amountPosition, duration);
				break;
			case ShakeType.BOTH:
				iTween.ShakeRotation (gameObject, amountRotaion, duration);
				iTween.ShakePosition (gameObject, amountPosition, duration);
				break;
			}
			yield return new WaitForSeconds (duration);
		} while (loop);
	}

	public void StopShaking () {
		// Requires a RectTransform and resets its rotation before stopping the tweens and the shake
		// started on enable; a caller stops the shakes it started itself.
		GetComponent<RectTransform> ().localEulerAngles = Vector3.zero;
		StopCoroutine ("Shake");
		iTween.Stop (gameObject);
	}

	public void ShakeOnAttack4 () {
		iTween.ShakePosition (gameObject, Vector3.up * 0.08f, 0.4f);
	}
}

public enum ShakeType
{
	ROTATION, POSITION, BOTH
}
