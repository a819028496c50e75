/*
 * Moves the main camera after the player within the x range between minX and maxX. Each frame it
 * eases toward a point ahead of the player. Slow motion and boss events turn that per-frame follow
 * off and run DOTween tweens instead. These tweens change the orthographic size between 4 and 3
 * and set the position directly. minX.x is also read by BackgrounLayer, so changing the bounds
 * changes the parallax too.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class CamFollow : MonoBehaviour
{
	public float smooth;
	Transform trans;

	public Transform player;

	public Vector3 minX;
	public Vector3 maxX;

	Vector3 targetPos;

	void Awake ()
	{
		trans = transform;
		float screenRatio = (float)Screen.width / Screen.height;
		// Screens at 4:3 or narrower, such as 1024x768, get the tighter ±4.5 bounds. Otherwise the
		// values set in the inspector stay.
		if (screenRatio <= 4f / 3f) {
			minX = new Vector3 (-4.5f, 0, -10);
			maxX = new Vector3 (4.5f, 0, -10);
		}
		targetPos = trans.position;
	}

	void Start ()
	{
		try {
			// If GameController.instance is not available, the exception is swallowed and boss
			// events never reach this camera.
			GameController.instance.bossAppearEvent += StartBossCombat;
		} catch {
		}
	}
	
	void Update ()
	{	
		// The camera leads the player by 1.5 units per unit of x scale, so a flipped player (scale
		// -1) at x 2 targets x 0.5.
		targetPos.x = player.localPosition.x + 1.5f*player.localScale.x;

		// Clamping copies the whole bound vector, so y and z are also reset to the bound's values.
		if (targetPos.x < minX.x)
		{
			targetPos = minX;
		}
		else if (targetPos.x > maxX.x)
		{
			targetPos = maxX;
		}
		
        // Lerping by smooth * deltaTime closes that fraction of the gap each frame; smooth 5 at 60
        // fps moves about 8% of the way per frame.
        trans.position = Vector3.Lerp(trans.position , targetPos , smooth * Time.deltaTime);
    }

	public void SlowMotionEvent (float posX)
	{
		// With Update off, the clamped jump and the zoom tween below are the only things that move
		// the camera. Only StartBossCombat(true) turns Update back on.
		this.enabled = false;

		if (posX < minX.x) {
			posX = minX.x;
		} else if (posX > maxX.x) {
			posX = maxX.x;
		}

		trans.position = new Vector3 (posX, trans.position.y, trans.position.z);

		// Zooms from 4 to 3 over 0.8 s, placing the camera at each step. For example, at size 3.5
		// with the player at x 2 and maxX.x 4.5, the camera goes to x 5, pushed half a unit past
		// the bound. A player within ±1.5 is centred instead.
		DOTween.To(()=> 4f,((size)=> 
		{
			Camera.main.orthographicSize = size;
			targetPos = new Vector3(player.localPosition.x , 0 , -10);
			if (player.localPosition.x < -1.5f)
			{
				targetPos.x =-maxX.x -(4-size);
			}
			
			else if (player.localPosition.x > 1.5f)
			{
				targetPos.x = maxX.x + (4-size);
			}
			trans.position = targetPos;
		}),3f,0.8F).OnComplete(ZoomOut);
	}
	
	void EditCameraSize (float value)
	{
		Camera.main.orthographicSize = value;
		targetPos = new Vector3(player.localPosition.x , 0 , -10);
		if (player.localPosition.x < -1.5f)
		{
			targetPos.x =-maxX.x -(4-value);
		}
		
		else if (player.localPosition.x > 1.5f)
		{
			targetPos.x = maxX.x + (4-value);
		}
		trans.position = targetPos;
	}

	void Zoom(float value)
	{
		Camera.main.orthographicSize = value;
	}

	/// <summary>
	/// Zooms back from 3 to 4 over 1 s after a 0.5 s pause. It uses the same placement rule, so the
	/// camera returns to maxX.x or -maxX.x once the size is 4.
	/// </summary>
	void ZoomOut ()
	{
		DOTween.To(()=> 3f,((size)=> 
		{
			Camera.main.orthographicSize = size;
			targetPos = new Vector3(player.localPosition.x , 0 , -10);
			if (player.localPosition.x < -1.5f)
			{
				targetPos.x =-maxX.x -(4-size);
			}
			
			else if (player.localPosition.x > 1.5f)
			{
				targetPos.x = maxX.x + (4-size);
			}
			trans.position = targetPos;
		}),4f,1).SetDelay(0.5f);
	}

	/// <summary>
	/// False pans the camera to one unit past maxX.x and zooms to 3, both over 1 s, with following
	/// off. True turns following back on and zooms to 4 over 0.5 s. While that zoom runs, the tween
	/// and Update both write the position.
	/// </summary>
	public void StartBossCombat (bool startCombat)
	{
		if (!startCombat)
		{
			this.enabled = false;
			float currentPosX = trans.position.x;
			DOTween.To(()=> currentPosX, (float xPos) => 
			trans.position = new Vector3(xPos ,trans.position.y ,trans.position.z),maxX.x+1 , 1);

			DOTween.To(()=> 4f,((size)=> Camera.main.orthographicSize = size),3f,1);
		}
		else 
		{
			this.enabled = true;
			DOTween.To(()=> 3f,((size)=> 
			{
				Camera.main.orthographicSize = size;
				targetPos = new Vector3(player.localPosition.x , 0 , -10);
				if (player.localPosition.x < -1.5f)
				{
					targetPos.x =-maxX.x -(4-size);
				}
				
				else if (player.localPosition.x > 1.5f)
				{
					targetPos.x = maxX.x + (4-size);
				}
				trans.position = targetPos;
			}),4f,0.5f);
		}
	}
}
