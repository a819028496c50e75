/*
 * Shifts a background layer sideways for parallax, keeping its x a fixed multiple of the camera's
 * x while keeping its own y and z.
 */
using UnityEngine;

public class BackgrounLayer : MonoBehaviour
{
	Transform cameraTrans;

	Transform trans;

	public float offsetX;

	float multi;

	void Awake ()
	{
		trans = transform;
		cameraTrans = Camera.main.transform;
	}
	
	void Start ()
	{
		// The ratio is fixed once: offsetX 2 with CamFollow.minX.x -4.5 gives multi ≈ -0.44, so
		// the camera at x -4.5 puts the layer at 2.
		multi = offsetX/cameraTrans.GetComponent<CamFollow>().minX.x;
	}

	void Update ()
	{
		Vector3 layerPos;
		layerPos.x = cameraTrans.position.x * multi;
		layerPos.y = trans.localPosition.y;
		layerPos.z = trans.localPosition.z;
		trans.localPosition = layerPos;
	}
}
