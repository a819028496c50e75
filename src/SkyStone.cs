using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Falls toward a random spot near the hero and keeps firing its ground event each frame while at y
/// 0 or below.
/// </summary>
public class SkyStone : MonoBehaviour
{
	private Transform trans;

	private Vector3 targetPosition;

	public float speed;

	public Vector3 offsetOriginalPosition;

	public Vector2 offsetTarget;

	[SerializeField]
	private UnityEvent hitGroundEvent;

	private void Awake()
	{
		trans = transform;
	}

	private void Update()
	{
		if (trans.localPosition.y <= 0f)
		{
			hitGroundEvent.Invoke();
		}
		else
		{
			trans.localPosition = Vector3.MoveTowards(trans.localPosition, targetPosition, speed * Time.deltaTime);
		}
	}

	private void EnableSkyStone()
	{
		gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		float randomOffset = Random.Range(offsetTarget.x, offsetTarget.y);
		targetPosition = new Vector3(HeroController.instance.transform.localPosition.x + randomOffset, 0f, 0f);
		// The random offset is added twice, so the start shifts 2·randomOffset from
		// offsetOriginalPosition.x; with randomOffset 1 and offset 3 the stone starts 4 right of the
		// landing spot.
		trans.localPosition = new Vector3(targetPosition.x + offsetOriginalPosition.x + randomOffset, targetPosition.y + offsetOriginalPosition.y, 0f);
	}

	private void OnTriggerEnter2D()
	{
		gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// Parks the stone at (10, 10), above ground, so leftover position never reads as landed.
		trans.localPosition = new Vector3(10f, 10f, 0f);
	}
}
