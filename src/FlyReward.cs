/*
 * Animates a reward icon that flies from a fixed resting spot to the on-screen element the reward
 * pays into. GetEffect picks the sprite and target for a SpinReward and grows the icon with
 * iTween. One second later EnableMovement switches the component on, so Update moves the icon
 * while FixedUpdate keeps speeding it up. On arrival, or on any other disable, OnDisable hides the
 * icon, parks it at its local spot with zero scale and briefly pulses the target object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FlyReward : MonoBehaviour {

	[Header("Coin")]
	public Sprite sprite500Coin;
	public Sprite sprite2kCoin;
	public Sprite sprite5kCoin;

	[Header("Gem")]
	public Sprite sprite50Gem;
	public Sprite sprite300Gem;

	[Header("Sword")]
	public Sprite sprite25Sword;

	[Header("Health Stack")]
	public Sprite spriteHealth;
	
	[Header("Damage Stack")]
	public Sprite spriteDamage;

	[Header("Armor Stack")]
	public Sprite spriteArmor;

	[Header("Speed Stack")]
	public Sprite spriteSpeed;

	[Header("Spin")]
	public Sprite spriteFreeSpin;
	public Sprite sprite3Spin;

	private Transform rectTrans;
	public float speed1;
	/// <summary>
	/// Set to speed1 by each GetEffect and multiplied by 1.2 on every physics step while enabled,
	/// so a start of 2 becomes about 12.4 after ten steps.
	/// </summary>
	private float currentSpeed;
	public float speed2;
	private GameObject destObj;
	private Vector3 destination;
	/// <summary>
	/// Axis chosen per reward type in GetEffect; it is a direction, not a place, until Update
	/// multiplies it by five.
	/// </summary>
	private Vector3 fakeDestination;
	public GameObject coffin;
	private SpriteRenderer spriteImage;
	public Transform effectStar;

	public UnityEvent onCompleteMoveEvent = new UnityEvent();

	void Awake()
	{
		rectTrans = GetComponent<Transform>();
		spriteImage = GetComponent<SpriteRenderer>();
	}

	void Update () {
		rectTrans.position = Vector3.MoveTowards(rectTrans.position, destination, currentSpeed * Time.deltaTime);
		// Second step of each frame: Vector3.down becomes the point (0, -5, 0), approached at the
		// constant speed2, which bends the path until the growing currentSpeed toward destination
		// dominates.
		rectTrans.position = Vector3.MoveTowards(rectTrans.position, fakeDestination * 5f, speed2 * Time.deltaTime);
		// Within one unit of the target counts as arrival; turning the component off here runs
		// OnDisable, which hides and resets the icon and raises onCompleteMoveEvent.
		if(Vector3.Magnitude(rectTrans.position - destination) < 1f)
		{
			effectStar.position = destination;
			enabled = false;
		}
	}

	private void FixedUpdate()
	{
		currentSpeed *= 1.2f;
	}

	/// <summary>
	/// The named frame objects must be active in the scene, since GameObject.Find only sees active
	/// objects and a miss makes destObj.transform fail. A value with no matching sprite, such as
	/// 1000 coins, keeps whatever sprite was shown last. Movement starts one second later, when the
	/// scale-up to 4 finishes and ScaleDown begins.
	/// </summary>
	public void GetEffect(SpinReward type, int value)
	{
		spriteImage.enabled = true;
		currentSpeed = speed1;
		effectStar.position = rectTrans.position;
		switch (type)
		{
			case SpinReward.GEM:
				switch (value)
				{
					case 50:
						spriteImage.sprite = sprite50Gem;
						break;
					case 300:
						spriteImage.sprite = sprite300Gem;
						break;
					default:
						break;
				}
				destObj = GameObject.Find("Gem Frame");
				destination = destObj.transform.position;
				fakeDestination = Vector3.down;
				break;
			case SpinReward.COIN:
				switch(value)
				{
					case 500:
						spriteImage.sprite = sprite500Coin;
						break;
					case 2000:
						spriteImage.sprite = sprite2kCoin;
						break;
					case 5000:
						spriteImage.sprite = sprite5kCoin;
						break;
					default:
						break;
				}
				destObj = GameObject.Find("Coin Frame");
				destination = destObj.transform.position;
				fakeDestination = Vector3.down;
				break;
			case SpinReward.SWORD:
				spriteImage.sprite = sprite25Sword;
				destObj = GameObject.Find("Sword Frame");
				destination = destObj.transform.position;
				fakeDestination = Vector3.left;
				break;
			case SpinReward.HEALTHSTACK:
				spriteImage.sprite = spriteHealth;
				// All four stack rewards fly to the assigned coffin object rather than to a frame
				// found by name.
				destObj = coffin;
				destination = destObj.transform.position;
				fakeDestination = Vector3.up;
				break;
			case SpinReward.DAMAGESTACK:
				spriteImage.sprite = spriteDamage;
				destObj = coffin;
				destination = destObj.transform.position;
				fakeDestination = Vector3.right;
				break;
			case SpinReward.ARMORSTACK:
				spriteImage.sprite = spriteArmor;
				destObj = coffin;
				destination = destObj.transform.position;
				fakeDestination = Vector3.right;
				break;
			case SpinReward.SPEEDSTACK:
				spriteImage.sprite = spriteSpeed;
				destObj = coffin;
				destination = destObj.transform.position;
				fakeDestination = Vector3.up;
				break;
			case SpinReward.FREESPIN:
				switch (value)
				{
					case 1:
						spriteImage.sprite = spriteFreeSpin;
						break;
					case 3:
						spriteImage.sprite = sprite3Spin;
						break;
					default:
						break;
				}
				destObj = GameObject.Find("Button Spin");
				destination = destObj.transform.position;
				fakeDestination = Vector3.left;
				break;
			default:
				break;
		}
		iTween.ScaleTo(gameObject, iTween.Hash("x", 4, "y", 4, "time", 1, "oncomplete", "ScaleDown"));
		Invoke("EnableMovement", 1f);
	}

	private void ScaleDown()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 2, "y", 2, "time", 3));
	}

	private void ScaleUpDestObject()
	{
		iTween.ScaleTo(destObj, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5f, "oncomplete", "ScaleDownDestObject"));
	}

	private void ScaleDownDestObject()
	{
		iTween.ScaleTo(destObj, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f));
	}

	private void EnableMovement()
	{
		enabled = true;
	}

	/// <summary>
	/// Both arrival and any other disable come through here, so onCompleteMoveEvent fires once
	/// for a flight.
	/// </summary>
	void OnDisable()
	{
		spriteImage.enabled = false;
		// Fixed local spot that the next flight starts from.
		rectTrans.localPosition = new Vector3(-2.2f, -0.72f, 0);
		onCompleteMoveEvent.Invoke();
		// Stops any scale tween still running on the icon, such as the three-second ScaleDown, so
		// it cannot undo the zero scale set next.
		iTween.Stop(gameObject);
		// Zero scale means the next GetEffect grows the icon from nothing up to 4.
		rectTrans.localScale = Vector3.zero;
		if (destObj)
		{
			StartCoroutine(ScaleDestObj());
		}
	}

	/// <summary>
	/// Pulses the target to 1.2 and back to 1 over 0.6 seconds, then clears destObj, so a later
	/// disable with no new GetEffect skips the pulse.
	/// </summary>
	private IEnumerator ScaleDestObj()
	{
		iTween.ScaleTo(destObj, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.3f));
		yield return new WaitForSeconds(0.3f);
		iTween.ScaleTo(destObj, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f));
		yield return new WaitForSeconds(0.3f);
		destObj = null;
	}

}
