/*
 * Takes a sky stone's position on enable and hides that stone, and moves itself five units up when
 * disabled.
 */
using UnityEngine;

public class BomSkyStone : MonoBehaviour
{
	private Transform trans;

	public Transform SkyStone;

	private void Awake()
	{
		trans = transform;
	}

	private void OnEnable()
	{
		trans.localPosition = SkyStone.localPosition;
		SkyStone.gameObject.SetActive(false);
	}

	private void DisableObject()
	{
		gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		trans.localPosition += Vector3.up * 5f;
	}
}
