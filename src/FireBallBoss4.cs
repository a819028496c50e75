/*
 * Flies a fourth-boss fireball with the NemXien base motion and, each frame after moving, turns it
 * along its travel direction, taken from currentPosition minus the previous frame's position.
 */
using UnityEngine;

public class FireBallBoss4 : NemXien
{
	public Transform boss4Trans;

	public Transform root;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		RotateToPath();
	}

	private void RotateToPath()
	{
		relativePos = lastPos - currentPosition;
		rotation = Quaternion.LookRotation(-relativePos);
		trans.rotation = rotation;
		trans.eulerAngles = new Vector3(0f, 0f, -trans.eulerAngles.x * trans.localScale.x);
		lastPos = currentPosition;
	}

	/// <summary>
	/// Places the fireball at the fire point, with x mirrored when the boss's x scale is not
	/// positive, and reparents it under root.
	/// </summary>
	public void EnableBall()
	{
		gameObject.SetActive(true);
		trans.localScale = boss4Trans.localScale;
		if (trans.localScale.x > 0f)
		{
			trans.localPosition = boss4Trans.localPosition + firePosition;
		}
		else
		{
			trans.localPosition = boss4Trans.localPosition + new Vector3(-firePosition.x, firePosition.y, firePosition.z);
		}
		currentSpeedY = speedY0;
		trans.parent = root;
	}
}
