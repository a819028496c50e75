/*
 * Runs the lucky wheel: PressSpin pays with a free spin or with gems, then StartRotateTheWheel
 * draws a reward by weighted roll. DoSpin grants that reward at once and then turns the wheel
 * along animationCurve. GetReward then plays the effect, launches FlyReward and raises doneTurn.
 * The spinning flag blocks new presses from the start of a spin until ResetSpining is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpinWheel : MonoBehaviour {
	
	public GameData gameData;
	public QuestData questData;
	public LuckySpinData luckySpinData;
	public SpinController spinController;
	public GameObject canvasNotification;

	public AnimationCurve animationCurve;
	
	private bool spinning;
	private RectTransform rectTrans;
	private float startAngle, endAngle;
	private int nextTarget;
	private int angle;
	
	[Header("UI Button Spin")]
	//1
	public GameObject freeTurn;
	public Text textFreeTurnLeft;
	//2
	public GameObject gemPurchase;
	
	public GameObject effectReward;

	public FlyReward flyReward;

	[SerializeField]
	private UnityEvent pressSkinEvent = new UnityEvent();
	[SerializeField]
	private UnityEvent doneTurn = new UnityEvent();
	
	void Awake () {
		rectTrans = GetComponent<RectTransform> ();
	}

	// FIRST WE SET SOME INIT VALUE, AND RANDOM TO GET START ANGLE
	private void Start()
	{
		spinning = false;
		CheckForHavingFreeTurn();
		rectTrans.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
	}
	
	public void CheckForHavingFreeTurn ()
	{
		freeTurn.SetActive(false);
		gemPurchase.SetActive(false);
		if(gameData.NumberOfFreeSpin > 0)
		{
			textFreeTurnLeft.text = gameData.NumberOfFreeSpin.ToString();
			freeTurn.SetActive(true);
		}
		else
		{
			gemPurchase.SetActive(true);
		}
	}
	
	public void PressSpin()
	{
		if(spinning)
		{
			return;
		}
		// A free spin is used before any gems; with neither, only the notification canvas opens.
		if(gameData.NumberOfFreeSpin > 0)
		{
			gameData.NumberOfFreeSpin --;
			textFreeTurnLeft.text = gameData.NumberOfFreeSpin.ToString();
			StartCoroutine (StartRotateTheWheel());
		}
		else
		{
			if (gameData.TotalGem >= gameData.GemForEachTurn)
			{
				gameData.TotalGem -= gameData.GemForEachTurn;
				StartCoroutine (StartRotateTheWheel());
			}
			else
			{
				canvasNotification.SetActive(true);
			}
		}
	}
	
	// THEN WE SELECT THE NEXT TARGET
	private void SelectTheNextReward()
	{
		// Rolls 1 to 100 and walks the cumulative rates: with rates 40, 30, 30, a roll of 55
		// passes 40 and lands on index 1. If the rates total under 100 and the roll is higher,
		// nextTarget keeps its previous value.
		int _ranReward = Random.Range (1, 101);
		int rateAccumulate = 0;
		for (int i = 0; i < luckySpinData.listSpinReward.Count; i++)
		{
			rateAccumulate += luckySpinData.listSpinReward[i].rate;
			if (_ranReward <= rateAccumulate)
			{
				nextTarget = i;
				break;
			}
		}
	}
	
	// ROTATE THE WHEEL
	private IEnumerator StartRotateTheWheel()
	{
		spinning = true;
		SelectTheNextReward();
		
		//WAIT TO CONNECT THE WHEEL
		yield return new WaitForFixedUpdate();
		//PLAY SOUND SPIN_WHEEL
		pressSkinEvent.Invoke();
		// RESET THE ANGLE OF THE WHEEL
		Reset();
		
		//START CALCULATING REWARD POSITION
		startAngle = rectTrans.localEulerAngles.z;
		// Slots sit 30 degrees apart with a jitter of -10 to 9, and Reset has already set the
		// wheel to 345, so startAngle is 345. Position 4 gives 110 to 129, and DoSpin receives
		// that minus 3600, ten extra backward turns: 120 - 3600 = -3480, spread over 7 to 10
		// seconds.
		angle = luckySpinData.listSpinReward [nextTarget].positionOnWheel * 30 + Random.Range (-10, 10);
		StartCoroutine(DoSpin(Random.Range(7f, 10f), angle - 3600));
	}
	
	// DO THE TURN NOW !
	public IEnumerator DoSpin(float time, int angle)
	{
		// The prize is added to gameData before the wheel moves, so the totals already include it
		// during the animation.
		switch (luckySpinData.listSpinReward [nextTarget].reward)
		{
			case SpinReward.GEM:
				gameData.TotalGem += luckySpinData.listSpinReward [nextTarget].value;
				break;
			case SpinReward.COIN:
				gameData.TotalCoin += luckySpinData.listSpinReward [nextTarget].value;
				break;
			case SpinReward.SWORD:
				gameData.CurrentSword += luckySpinData.listSpinReward [nextTarget].value;
				break;
			case SpinReward.HEALTHSTACK:
				gameData.healthBoosterOnStart.OwnedNum += luckySpinData.listSpinReward [nextTarget].value;
				break;
			case SpinReward.DAMAGESTACK:
				gameData.damageBoosterOnStart.OwnedNum += luckySpinData.listSpinReward[nextTarget].value;
				break;
			case SpinReward.ARMORSTACK:
				gameData.armorBoosterOnStart.OwnedNum += luckySpinData.listSpinReward[nextTarget].value;
				break;
			case SpinReward.SPEEDSTACK:
				gameData.speedBoosterOnStart.OwnedNum += luckySpinData.listSpinReward[nextTarget].value;
				break;
			case SpinReward.FREESPIN:
				gameData.NumberOfFreeSpin += luckySpinData.listSpinReward[nextTarget].value;
				break;
			default:
				break;
		}
		//Analytic Google
		questData.UseSpinNumber ++;
		AndroidGoogleAnalytics.Instance.SendEvent("Lucky Wheel", "On Click", "Use Spin");
		// spinning is set from the press that starts the spin, so a second press is blocked. It is
		// cleared only by ResetSpining.
		spinning = true;
		float timer = 0.0f;
		while (timer < time)
		{
			// Each frame sets the rotation to startAngle plus the curve's share of the total
			// angle; where the curve ends at 1, the wheel stops near startAngle + angle. The loop
			// ends once timer reaches time, so the last frame falls just short of the curve's end.
			endAngle = animationCurve.Evaluate (timer / time) * angle;
			rectTrans.localEulerAngles = new Vector3 (0f, 0f, endAngle + startAngle);
			timer += Time.deltaTime;
			yield return 0;
		}
		angle = 0;
		StartCoroutine(GetReward());
	}

	/// <summary>
	/// Paces the payout after the wheel stops: 1 s, then the effect is shown, 0.5 s, then the icon
	/// flies, 1 s, then doneTurn, 2.5 seconds in all.
	/// </summary>
	private IEnumerator GetReward(){
		yield return new WaitForSeconds(1f);
		effectReward.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		flyReward.GetEffect(luckySpinData.listSpinReward[nextTarget].reward, luckySpinData.listSpinReward[nextTarget].value);
		yield return new WaitForSeconds(1f);
		doneTurn.Invoke();
	}
	
	/// <summary>
	/// Until this runs, PressSpin ignores every press.
	/// </summary>
	public void ResetSpining()
	{
		spinning = false;
	}
    
    public void Reset()
    {
        rectTrans.localEulerAngles = new Vector3(0, 0, 345);
    }
}
